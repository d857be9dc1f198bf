/*
 * Declares the drawing, font, page and unit enumerations of the PDF writer. Where values are
 * explicit they follow PDF or TrueType numbering, so a member's number is the one those formats
 * use.
 */
namespace Selvinex.Foreign.PdfFileWriter {
	#region Enumerations

	enum BezierPointOne : int {
		Ignore											= 0x0000,
		MoveTo											= 0x0001,
		LineTo											= 0x0002
	}

	/// <summary>
	/// Bits of a TrueType composite glyph's flags word, 0x0001 to 0x1000, with 0x0010 reserved.
	/// </summary>
	enum CompFlag : int {
		Arg1AndArg2AreWords							= 0x0001,
		ArgsAreXYValues								= 0x0002,
		RoundXYToGrid									= 0x0004,
		WeHaveAScale									= 0x0008,
		Reserve											= 0x0010,
		MoreComponents									= 0x0020,
		WeHaveXYScale									= 0x0040,
		WeHave2By2										= 0x0080,
		WeHaveInstructions							= 0x0100,
		UseMyMetrics									= 0x0200,
		OverlapCompound								= 0x0400,
		ScaledComponentOffset						= 0x0800,
		UnscaledComponentOffset						= 0x1000
	}

	enum DrawStyle : int {
		Normal											= 0x0000,
		Underline										= 0x0004,
		Strikeout										= 0x0008,
		Subscript										= 0x0010,
		Superscript										= 0x0020
	}

	enum PaintOp : int {
		NoOperator										= 0,
		NoPaint											= 1,
		Stroke											= 2,
		CloseStroke										= 3,
		Fill												= 4,
		FillEor											= 5,
		FillStroke										= 6,
		FillStrokeEorr									= 7,
		CloseFillStroke								= 8,
		CloseFillStrokeEor							= 9,
		ClipPathWnr										= 10,
		ClipPathEor										= 11
	}

	enum PaperType {
		Letter,
		Legal,
		A4
	}

	/// <summary>
	/// PDF font descriptor flag bits. Each shift is one less than the PDF bit position, e.g. Italic
	/// 1 &lt;&lt; 6 is bit 7, and 1 &lt;&lt; 4 is not used.
	/// </summary>
	enum PdfFontFlags {
		None												= 0,
		FixedPitch										= 1 << 0,
		Serif												= 1 << 1,
		Symbolic											= 1 << 2,
		Script											= 1 << 3,
		Nonsymbolic										= 1 << 5,
		Italic											= 1 << 6,
		AllCap											= 1 << 16,
		SmallCap											= 1 << 17,
		ForceBold										= 1 << 18
	}

	enum PdfLineCap {
		Butt,
		Round,
		Square
	}

	enum PdfLineJoin {
		Miter,
		Round,
		Bevel
	} 

	enum TextJustify {
		Left,
		Center,
		Right
	}

	/// <summary>
	/// The PDF text rendering modes 0 to 7, as taken by the Tr operator.
	/// </summary>
	enum TextRendering : int {
		Fill												= 0,
		Stroke											= 1,
		FillStroke										= 2,
		Invisible										= 3,
		FillClip											= 4,
		StrokeClip										= 5,
		FillStrokeClip									= 6,
		Clip												= 7
	}

	enum TilingType : int {
		Constant											= 1,
		NoDistortion									= 2,
		ConstantAndFast								= 3
	}

	enum UnitOfMeasure {
		Point,
		Inch,
		cm,
		mm
	}

	#endregion
}
