/*
 * Windows device-interface change notifications, error records, enum-keyed localization, bilingual
 * named values, numeric conditions and byte-buffer and CSV string helpers. DeviceWatcher creates a
 * hidden native window and registers it for broadcasts of one interface class GUID, then turns
 * each WM_DEVICECHANGE that carries data into a ChangeEvent for its listener. Localizer caches one
 * LocalizerGroup per enum type and culture. Each group loads an embedded XML resource into a table
 * of strings keyed by enum member name. NamedValue and GetBooleanString read Localizer's current
 * culture to choose their text.
 */
namespace Selvinex.Common {
	// DeviceWatcher.cs

	using System;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using Selvinex.Wrapping;

	/// <remarks>
	/// <a href="https://msdn.microsoft.com/en-us/library/windows/desktop/aa363431.aspx"/>
	/// </remarks>
	internal partial class DeviceWatcher : NativeWindow {
		#region Debugging
		internal DebugLogger logger;
		#endregion

		#region Members
		/// <summary>
		/// Receives every ChangeEvent raised by WndProc; it is assigned in Start before
		/// registration becomes non-zero, so WndProc never uses it while it is unset.
		/// </summary>
		private IListener listener;

		/// <summary>
		/// Zero means not registered, and WndProc then ignores device-change messages;
		/// RegisterDeviceNotification also returns zero on failure, which leaves the watcher
		/// silent.
		/// </summary>
		private IntPtr registration = IntPtr.Zero;
		#endregion

		#region Events classes
		public partial class ChangeEvent : TimeEvent {
			#region Parameters
			public DeviceWatcherEventCode Code { get; private set; }

			public String Device { get; private set; }
			#endregion

			#region Methods constructor
			public ChangeEvent(Object sender, DeviceWatcherEventCode code, String device) : base(sender) {
				this.Code = code;
				this.Device = device;
			}
			#endregion

			#region Methods method
			public override String ToString() {
				// Joins the base event text, the numeric code and the device string with single
				// spaces, trimmed at both ends.
				return Strings.WordSequence(base.ToString(), Code, Device);
			}
			#endregion
		}
		#endregion

		#region Methods constructor
		public DeviceWatcher() {
			logger = new DebugLogger(this);

			// Creating the handle here gives Start a window Handle to register; without it,
			// notifications would have no target window.
			CreateHandle(new CreateParams());
		}
		#endregion

		#region Methods
		public void Start(IListener listener, Guid guid) {
			this.listener = listener;

			var data = new User32DeviceInterfaceBroadcast();
			// The filter's size field must hold the marshaled byte count of the structure before
			// it is copied to unmanaged memory.
			data.Size = Marshal.SizeOf(data);
			data.DeviceType = User32.DBT_DEVTYP_DEVICEINTERFACE;
			data.ClassGuid = guid;

			var pointer = Marshal.AllocHGlobal(data.Size);
			Marshal.StructureToPtr(data, pointer, true);

			registration = User32.RegisterDeviceNotification(Handle, pointer, User32.DEVICE_NOTIFY_WINDOW_HANDLE);

			// The unmanaged copy is only handed to the registration call, so it is freed as soon
			// as that call returns.
			Marshal.FreeHGlobal(pointer);
		}

		public void Stop() {
			User32.UnregisterDeviceNotification(registration);

			// Resetting to zero makes WndProc ignore any later device-change messages.
			registration = IntPtr.Zero;
		}

		protected override void WndProc(ref Message message) {
			// Some device-change messages carry no structure, so a zero LParam is skipped along
			// with all messages received while unregistered.
			if (registration != IntPtr.Zero && message.Msg == User32.WM_DEVICECHANGE && message.LParam != IntPtr.Zero) {
				var notification = new User32DeviceInterfaceBroadcast();
				Marshal.PtrToStructure(message.LParam, notification);

				// WParam holds the change code, cast straight to DeviceWatcherEventCode; the
				// listener runs synchronously on the window's message thread.
				listener.OnEvent(new ChangeEvent(this, (DeviceWatcherEventCode) message.WParam.ToInt32(), notification.Name));
			}
			// Default processing runs for every message, including the ones forwarded above.
			base.WndProc(ref message);
		}
		#endregion
	}
}

namespace Selvinex.Common {
	// ErrorInfo.cs

	using System;
	using System.Collections.Generic;

	internal class ErrorInfo : Exception {
		#region Parameters
		public DateTime Time { get; private set; }
		#endregion

		#region Parameters
		public String[] Notices { get; private set; }
		#endregion

		#region Methods constructor
		public ErrorInfo(String message) : this(message, null) {
		}

		/// <summary>
		/// Notices starts empty, so AddNotice can copy it.
		/// </summary>
		public ErrorInfo(String message, Exception inner) : base(message, inner) {
			// Records local time at construction, not at throw time.
			this.Time = DateTime.Now;
			this.Notices = new String[0];
		}
		#endregion

		#region Methods
		/// <summary>
		/// Builds a new array holding the old notices followed by the new one, so an array read
		/// from Notices earlier keeps its old contents.
		/// </summary>
		public void AddNotice(String notice) {
			var newNotices = new List<String>(Notices);
			newNotices.Add(notice);
			this.Notices = newNotices.ToArray();
		}
		#endregion
	}
}

namespace Selvinex.Common {
	// Localizer.cs

	using System;
	using System.Collections.Generic;
	using System.Globalization;

	/// <remarks>
	/// <a href="https://msdn.microsoft.com/en-us/goglobal/bb688149.aspx"/>
	/// </remarks>
	internal static class Localizer {
		#region Parameters
		public static CultureInfo ENGLISH_CULTURE = CultureInfo.GetCultureInfo("en-US");
		public static CultureInfo GERMAN_CULTURE = CultureInfo.GetCultureInfo("de-DE");

		/// <summary>
		/// Captured once at type initialization; later changes to the thread culture are not
		/// followed unless Culture is set.
		/// </summary>
		private static CultureInfo culture = CultureInfo.CurrentCulture;
		#endregion

		#region Members
		private static List<LocalizerGroup> groups = new List<LocalizerGroup>();
		#endregion

		#region Properties
		public static CultureInfo Culture { get { return culture; } set { culture = value; } }
		#endregion

		#region Properties
		/// <summary>
		/// Only the two-letter language is compared, so en-GB counts as English and de-AT counts as
		/// German.
		/// </summary>
		public static Boolean IsEnglish { get { return culture.TwoLetterISOLanguageName == ENGLISH_CULTURE.TwoLetterISOLanguageName; } }
		public static Boolean IsGerman { get { return culture.TwoLetterISOLanguageName == GERMAN_CULTURE.TwoLetterISOLanguageName; } }
		#endregion

		#region Methods
		/// <summary>
		/// Under the lock it finds or creates the group for this enum type and culture, so each
		/// pair loads its XML at most once. If the member name has no entry, the name itself is
		/// returned; for example, WordYes gives "WordYes". Without args the text is returned raw,
		/// so braces are not interpreted; with args it goes through String.Format.
		/// </summary>
		public static String GetString(CultureInfo culture, Enum entry, params Object[] args) {
			LocalizerGroup group;
			lock (groups) {
				group = groups.Find(i => i.Enumeration == entry.GetType() && i.Culture == culture);

				if(group == null)
					groups.Add(group = new LocalizerGroup(entry.GetType(), culture));
			}
			var text = group.Table[entry.ToString()] as String;

			if(text == null)
				return entry.ToString();
			else if(args == null || args.Length <= 0)
				return text;
			else
				return String.Format(text, args);
		}

		/// <summary>
		/// Extension form that uses the current Culture.
		/// </summary>
		public static String GetString(this Enum entry, params Object[] args) {
			return GetString(Culture, entry, args);
		}

		public static String GetEnglishString(Enum entry, params Object[] args) {
			return GetString(ENGLISH_CULTURE, entry, args);
		}

		public static String GetGermanString(Enum entry, params Object[] args) {
			return GetString(GERMAN_CULTURE, entry, args);
		}

		public static String GetEllipsisString(CultureInfo culture, Enum entry, params Object[] args) {
			return Strings.AddEllipsis(GetString(culture, entry, args));
		}

		public static String GetEllipsisString(Enum entry, params Object[] args) {
			return Strings.AddEllipsis(GetString(Culture, entry, args));
		}

		/// <summary>
		/// Looks up WordYes or WordNo in the current Culture.
		/// </summary>
		public static String GetBooleanString(Boolean value) {
			if(value) return GetString(LocalizerCaption.WordYes);
			else return GetString(LocalizerCaption.WordNo);
		}
		#endregion
	}
}

namespace Selvinex.Common {
	// LocalizerGroup.cs

	using System;
	using System.Collections;
	using System.Globalization;
	using System.IO;
	using System.Reflection;
	using System.Xml;

	/// <remarks>
	/// <a href="https://msdn.microsoft.com/en-us/goglobal/bb688149.aspx"/>
	/// </remarks>
	internal class LocalizerGroup {
		#region Properties
		public Type Enumeration { get; private set; }
		public CultureInfo Culture { get; private set; }
		public Hashtable Table { get; private set; }
		#endregion

		#region Methods constructor
		public LocalizerGroup(Type enumeration, CultureInfo culture) {
			this.Enumeration = enumeration;
			this.Culture = culture;

			this.Table = new Hashtable();
			// The resource name is the enum's full name with '+' for nested types turned into '.',
			// plus ".xml"; nested enum Inner in A.Outer becomes "A.Outer.Inner.xml". If no
			// resource is found, the table stays empty and every lookup falls back to the member
			// name.
			var stream = Utils.FindResource(Assembly.GetAssembly(this.Enumeration), this.Enumeration.FullName.Replace('+', '.') + ".xml");
			if(stream != null) {
				var entries = new XmlDocument();
				entries.Load(stream);
				stream.Dispose();

				foreach(XmlNode e in entries.DocumentElement.ChildNodes) {
					// Each child element name is a key. The chosen attribute is the exact culture
					// name, such as "de-DE", then the parent culture, such as "de", for a specific
					// culture, then the element's first attribute.
					var att = e.Attributes[this.Culture.Name];

					if(att == null && !this.Culture.IsNeutralCulture)
						att = e.Attributes[this.Culture.Parent.Name];

					if(att == null && e.Attributes.Count > 0)
						att = e.Attributes[0];

					// Elements with no attributes are skipped; Hashtable.Add throws if two
					// elements share a name. Literal backslash-n pairs become newline characters.
					if(att != null)
						this.Table.Add(e.Name, att.Value.Replace("\\n", "\n"));
				}
			}
		}
		#endregion
	}
}

namespace Selvinex.Common {
	// NamedValue.cs

	using System;

	internal class NamedValue<T> {
		#region Properties
		public T Value { get; private set; }
		#endregion

		#region Properties
		public String Nickname { get; private set; }
		#endregion

		#region Properties
		public String English { get; private set; }
		#endregion

		#region Properties
		public String German { get; private set; }
		#endregion

		#region Properties
		public String Group { get; private set; }
		#endregion

		#region Properties
		/// <summary>
		/// Uses German text when Localizer reports German and English otherwise, and falls back to
		/// Nickname if that text is null, empty or whitespace.
		/// </summary>
		public String Name { get { var text = Localizer.IsGerman ? this.German : this.English; return String.IsNullOrWhiteSpace(text) ? this.Nickname : text; } }
		#endregion

		#region Methods constructor
		public NamedValue(T value, String nickname, String english, String german, String group) {
			this.Value = value;
			this.Nickname = nickname;
			this.English = english;
			this.German = german;
			this.Group = group;
		}
		#endregion

		#region Methods
		public override String ToString() {
			return Name;
		}
		#endregion
	}
}

namespace Selvinex.Common {
	// NumericalCondition.cs

	using System;
	using System.Collections.Generic;

	internal class NumericalCondition {
		#region Properties
		public Object Reference { get; private set; }
		#endregion

		#region Properties
		public NumericalConditionComparisonType Comparison { get; private set; }
		#endregion

		#region Properties
		public Double[] Values { get; private set; }
		#endregion

		#region Methods constructor
		public NumericalCondition(Object reference, NumericalConditionComparisonType comparison, Double[] values) {
			this.Reference = reference;
			this.Comparison = comparison;
			this.Values = values;
		}
		#endregion

		#region Methods
		public override String ToString() {
			// Values are joined with ';' after the reference and the comparison.
			return Strings.WordSequence(Reference, Comparison, String.Join(";", Values));
		}

		/// <summary>
		/// True when the comparison holds against any single value, so empty Values gives false.
		/// NotEqual with {1, 2} matches 1 because 1 differs from 2. A NaN value matches only under
		/// NotEqual.
		/// </summary>
		public Boolean Match(Double value) {
			return Array.Exists(Values, i =>
				Comparison == NumericalConditionComparisonType.Equal        && value == i ||
				Comparison == NumericalConditionComparisonType.NotEqual     && value != i ||
				Comparison == NumericalConditionComparisonType.Less         && value <  i ||
				Comparison == NumericalConditionComparisonType.LessOrEqual  && value <= i ||
				Comparison == NumericalConditionComparisonType.Greater      && value >  i ||
				Comparison == NumericalConditionComparisonType.GreaterOrEqual && value >= i
			);
		}
		#endregion
	}
}

namespace Selvinex.Common {
	// Strings.cs

	using System;
	using System.IO;
	using System.Text;

	internal static class Strings {
		#region Parameters
		public const String UnitSeparator = "0x";
		public const String MACSeparator = ":";
		#endregion

		#region Methods
		public static String WordSequence(params Object[] objects) {
			// A null array gives an empty string; null elements join as empty text before
			// trimming.
			return objects == null ? String.Empty : String.Join(" ", objects).Trim();
		}

		public static String[] GetWords(String s, String divider) {
			// Empty pieces are dropped, so "a  b" split on a space gives "a" and "b".
			return s.Split(new String[] { divider }, StringSplitOptions.RemoveEmptyEntries);
		}

		public static String[] GetWords(this String s) {
			return GetWords(s, " ");
		}

		public static String AddEllipsis(String text) {
			return String.Format("{0}...", text);
		}

		/// <summary>
		/// Reads at most length bytes from offset, stops at the first zero byte and drops bytes
		/// below 0x20. Each byte maps directly to the char with the same code; {0x41, 0x0A, 0x42,
		/// 0x00, 0x43} gives "AB".
		/// </summary>
		public static String FromNullTerminated(Byte[] data, Int32 offset, Int32 length) {
			String s = String.Empty;
			for(Int32 j = 0; j < length; j++) {
				if(data[j + offset] == 0) break;
				else if(data[j + offset] >= 0x20) s += (Char) data[j + offset];
			}

			return s;
		}

		public static String FromNullTerminated(Byte[] data) {
			return FromNullTerminated(data, 0, data.Length);
		}

		/// <summary>
		/// Writes exactly length bytes and pads with zeros; "AB" into four bytes gives 41 42 00 00.
		/// Longer text is cut off with no terminating zero, and non-ASCII characters encode as '?'.
		/// </summary>
		public static void ToNullTerminated(String text, Byte[] data, Int32 offset, Int32 length) {
			var b = Encoding.ASCII.GetBytes(text);
			for(var i = 0; i < length; ++i)
				data[i + offset] = b.Length > i ? b[i] : (Byte) 0;
		}

		public static void ToNullTerminated(String text, Byte[] data) {
			ToNullTerminated(text, data, 0, data.Length);
		}

		/// <summary>
		/// Reads length/2 two-byte chars in machine byte order, so an odd last byte is ignored; it
		/// stops at a zero char and drops chars below 0x20.
		/// </summary>
		public static String FromUnicode(Byte[] data, Int32 offset, Int32 length) {
			String s = String.Empty;
			for(Int32 j = 0; j < length / 2; j++) {
				Char c = BitConverter.ToChar(data, j * 2 + offset);
				if(c == 0) break; else if(c >= 0x20) s += c;
			}

			return s;
		}

		public static String FromUnicode(Byte[] data) {
			return FromUnicode(data, 0, data.Length);
		}

		public static void ToUnicode(String text, Byte[] data, Int32 offset, Int32 length) {
			// Writes little-endian UTF-16 cut to length bytes, so an odd length can keep only half
			// of a character.
			var b = Encoding.Unicode.GetBytes(text);
			for(var i = 0; i < length; ++i)
				data[i + offset] = b.Length > i ? b[i] : (Byte) 0;
		}

		public static void ToUnicode(String text, Byte[] data) {
			ToUnicode(text, data, 0, data.Length);
		}

		/// <summary>
		/// The column count is the largest field count of any line, and shorter rows are padded
		/// with empty strings. With divider "," the lines "a,b" and "c" give a 2x2 grid: a, b / c,
		/// "". Fields are split at every divider occurrence.
		/// </summary>
		public static String[,] ReadCsvData(String file, String divider) {
			var lines = File.ReadAllLines(file);

			Int32 columns = 0;
			Array.ForEach(lines, i => columns = Math.Max(columns, i.Split(new[] { divider }, StringSplitOptions.None).Length));

			var data = new String[lines.Length, columns];
			for(Int32 i = 0; i < lines.Length; ++i) {
				var s = lines[i].Split(new[] { divider }, StringSplitOptions.None);
				for(Int32 j = 0; j < columns; ++j)
					data[i, j] = j < s.Length ? s[j] : String.Empty;
			}

			return data;
		}
		#endregion
	}
}
