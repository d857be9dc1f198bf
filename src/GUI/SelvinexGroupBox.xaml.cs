namespace Selvinex.GUI {
	#region SelvinexGroupBoxColorScheme Enumeration

	/// <summary>
	/// A subset of SelvinexButtonColorScheme with the same 0xRRGGBB values.
	/// </summary>
	enum SelvinexGroupBoxColorScheme : int {
		Blue							= 0x003d6a,
		Cyan							= 0x009ee0,
		Gray							= 0x3f3f3f,
		Green							= 0x009263,
		Red							= 0xa10000,
		Orange						= 0xce6400,
		Brown							= 0x4f1300,
		Purple						= 0x750067
	}

	#endregion
}
