using System;

namespace Selvinex.SMP
{
	/// <summary>
	/// Defines a SMP/ADI parameter.
	/// </summary>
	internal class ParameterDescriptor
	{
		/// <summary>
		/// Takes every property, in the order they are declared.
		/// </summary>
		public ParameterDescriptor(SmpAdiParamCode code, string nickname, string english, string german, SmpDataType type,
			SmpUserType read, SmpUserType write, SmpParamGroup group, double minimum, double maximum,
			SmpParamDisplayFormat format, SmpParamRuntimeType runtime, SmpParamUnitFormat floating, SmpParamUnitFormat integer,
			bool gear, SmpParamBlacklist blacklist, bool powerless, bool reboot, bool profibus, bool common,
			Selvinex.Common.NamedValue<double>[] enumeration, Selvinex.Common.NumericalCondition[] irrelevance)
		{
			Code = code;
			Nickname = nickname;
			English = english;
			German = german;
			Type = type;
			Read = read;
			Write = write;
			Group = group;
			Minimum = minimum;
			Maximum = maximum;
			Format = format;
			Runtime = runtime;
			Floating = floating;
			Integer = integer;
			Gear = gear;
			Blacklist = blacklist;
			Powerless = powerless;
			Reboot = reboot;
			Profibus = profibus;
			Common = common;
			Enumeration = enumeration;
			Irrelevance = irrelevance;
		}

		/// <summary>
		/// A parameter known by code and type only: no names, no limits, no enumeration and no
		/// irrelevance conditions.
		/// </summary>
		public ParameterDescriptor(SmpAdiParamCode code, SmpDataType type)
			: this(code, string.Empty, string.Empty, string.Empty, type, default(SmpUserType), default(SmpUserType), default(SmpParamGroup),
				double.MinValue, double.MaxValue, SmpParamDisplayFormat.Default, default(SmpParamRuntimeType), default(SmpParamUnitFormat),
				default(SmpParamUnitFormat), false, SmpParamBlacklist.None, false, false, false, false,
				new Selvinex.Common.NamedValue<double>[0], new Selvinex.Common.NumericalCondition[0])
		{
		}

		/// <summary>
		/// Gets the parameter code (SMP/ADI and NCUB object number).
		/// </summary>
		public SmpAdiParamCode Code { get; private set; }
		/// <summary>
		/// Gets a human-readable (bilingual) name.
		/// </summary>
		public string Nickname { get; private set; }
		/// <summary>
		/// Gets the English version of the human-readable name.
		/// </summary>
		public string English { get; private set; }
		/// <summary>
		/// Gets the German version of the human-readable name.
		/// </summary>
		public string German { get; private set; }
		/// <summary>
		/// Gets the parameter data type.
		/// </summary>
		public SmpDataType Type { get; private set; }
		/// <summary>
		/// Gets the lowest read protection level.
		/// </summary>
		public SmpUserType Read { get; private set; }
		/// <summary>
		/// Gets the lowest write protection level.
		/// </summary>
		public SmpUserType Write { get; private set; }
		/// <summary>
		/// Gets the parameter group.
		/// </summary>
		public SmpParamGroup Group { get; private set; }
		/// <summary>
		/// Gets the low input limit.
		/// </summary>
		public double Minimum { get; private set; }
		/// <summary>
		/// Gets the high input limit.
		/// </summary>
		public double Maximum { get; private set; }
		/// <summary>
		/// Gets the recommended value display and input format.
		/// </summary>
		public SmpParamDisplayFormat Format { get; private set; }
		/// <summary>
		/// Gets the parameter application type (runtime or setup).
		/// </summary>
		public SmpParamRuntimeType Runtime { get; private set; }
		/// <summary>
		/// Gets the unit of floating-point parameters.
		/// </summary>
		public SmpParamUnitFormat Floating { get; private set; }
		/// <summary>
		/// Gets the unit of integer parameters.
		/// </summary>
		public SmpParamUnitFormat Integer { get; private set; }
		/// <summary>
		/// Gets a boolean value indicating whether the parameter is a gear parameter.
		/// </summary>
		public bool Gear { get; private set; }
		/// <summary>
		/// Gets the parameter blacklist for transfers.
		/// </summary>
		public SmpParamBlacklist Blacklist { get; private set; }
		/// <summary>
		/// Gets a boolean value indicating whether the parameter cannot be written without power.
		/// </summary>
		public bool Powerless { get; private set; }
		/// <summary>
		/// Gets a boolean value indicating whether the change to the parameter is only applied after rebooting.
		/// </summary>
		public bool Reboot { get; private set; }
		/// <summary>
		/// Gets a boolean value indicating whether the parameter is relevant to the Profibus adapter of the NCUB.
		/// </summary>
		public bool Profibus { get; private set; }
		/// <summary>
		/// Gets a boolean value indicating whether the parameter is common to all protocols.
		/// </summary>
		public bool Common { get; private set; }
		/// <summary>
		/// Gets an enumeration of the possible parameter data values and their labels.
		/// An empty array indicates that the data is not enumerated.
		/// </summary>
		public Selvinex.Common.NamedValue<double>[] Enumeration { get; private set; }
		/// <summary>
		/// Gets an array of conditions that describe situations in which the parameter is likely to be redundant.
		/// </summary>
		public Selvinex.Common.NumericalCondition[] Irrelevance { get; private set; }

		/// <summary>
		/// Gets the parameter code (SMP/ADI and NCUB object number) formatted as a hexadecimal number (e.g. "0x0012").
		/// </summary>
		public string CodeAsHex => string.Format("0x{0:X4}", (ushort)Code);
		/// <summary>
		/// Gets the name of the parameter in the current culture.
		/// </summary>
		public string Name
		{
			// The name is computed on every read, so a change to the localizer's language shows up
			// on the next access.
			get
			{
				// Chooses the name for the current UI language: German when the localizer reports
				// German, otherwise English. Any other culture falls back to English.
				var found = Selvinex.Common.Localizer.IsGerman ? German : English;
				// An empty or whitespace-only translation counts as missing, so the bilingual
				// nickname is shown instead. A blank German name therefore shows the nickname, not
				// the English name, even when an English name exists.
				if (string.IsNullOrWhiteSpace(found))
					return Nickname;
				return found;
			}
		}

		/// <summary>
		/// For debugging.
		/// </summary>
		/// <returns>
		/// The parameter code (SMP/ADI and NCUB object number) and human-readable (bilingual) name.
		/// </returns>
		public override string ToString()
		{
			// Meant for debug output, so it always uses the bilingual nickname and ignores the
			// current culture. The code is padded to four hex digits, so code 18 gives "0x0012"
			// followed by the nickname.
			return Selvinex.Common.Strings.WordSequence(CodeAsHex, Nickname);
		}
	}
}
