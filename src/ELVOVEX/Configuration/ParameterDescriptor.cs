using System;
using Selvinex.Common;

namespace Selvinex.ELVOVEX.Configuration
{
  /// <summary>
  /// Represents a paramater descriptor.
  /// </summary>
  internal class ParameterDescriptor
  {
    /// <summary>
    /// Gets the paramater code propertie.
    /// </summary>
    /// <value>
    /// The paramater code.
    /// </value>
    public ElvovexAdiParamCode Code { get; private set; }

    /// <summary>
    /// Gets the Nickname propertie.
    /// </summary>
    /// <value>
    /// The Nickname.
    /// </value>
    public string Nickname { get; private set; }

    /// <summary>
    /// Gets the English version of the name.
    /// </summary>
    public string English { get; private set; }

    /// <summary>
    /// Gets the German version of the name.
    /// </summary>
    public string German { get; private set; }

    /// <summary>
    /// Gets the paramater type propertie.
    /// </summary>
    /// <value>
    /// The paramater type.
    /// </value>
    public ElvovexDataType Type { get; private set; }

    /// <summary>
    /// Gets the Read Access.
    /// </summary>
    /// <value>
    /// The Read.
    /// </value>
    public ElvovexUserType Read { get; private set; }

    /// <summary>
    /// Gets the Write Access.
    /// </summary>
    /// <value>
    /// The Write.
    /// </value>
    public ElvovexUserType Write { get; private set; }

    /// <summary>
    /// Gets the group of paramater.
    /// </summary>
    /// <value>
    /// The paramater group.
    /// </value>
    public ElvovexParamGroup Group { get; private set; }

    /// <summary>
    /// Gets the paramater minimum propertie.
    /// </summary>
    /// <value>
    /// The paramater minimum.
    /// </value>
    public double Minimum { get; private set; }

    /// <summary>
    /// Gets the paramater maximum propertie.
    /// </summary>
    /// <value>
    /// The paramater maximum.
    /// </value>
    public double Maximum { get; private set; }

    /// <summary>
    /// Gets the Format.
    /// </summary>
    /// <value>
    /// The Format.
    /// </value>
    public ElvovexParamDisplayFormat Format { get; private set; }

    /// <summary>
    /// Gets the Runtime change possibility.
    /// </summary>
    /// <value>
    /// The Runtime change possibility.
    /// </value>
    public ElvovexParamRuntimeType Runtime { get; private set; }

    /// <summary>
    /// Gets the Floating.
    /// </summary>
    /// <value>
    /// The Floating.
    /// </value>
    public ElvovexParamUnitFormat Floating { get; private set; }

    /// <summary>
    /// Gets the Integer.
    /// </summary>
    /// <value>
    /// The Integer.
    /// </value>
    public ElvovexParamUnitFormat Integer { get; private set; }

    /// <summary>
    /// Gets if it is a gear parameter. A factor of gear parameters can be changed and other
    /// parameter will be update (like profibus) or limited to hardware values.
    /// </summary>
    public bool Gear { get; private set; }

    /// <summary>
    /// Gets the Blacklist.
    /// </summary>
    public ElvovexParamBlacklist Blacklist { get; private set; }

    /// <summary>
    /// Gets if it is a powerless parameter. That means you can change it while the SmartPad is switched off.
    /// </summary>
    public bool Powerless { get; private set; }

    /// <summary>
    /// Gets flag to determine whether the parameter have to take effect
    /// after reboot of the controller or after reinit of the parameter group or module.
    /// </summary>
    public bool Reboot { get; private set; }

    /// <summary>
    /// Gets if it is a profibus parameter.
    /// </summary>
    public bool Profibus { get; private set; }

    /// <summary>
    /// Gets flag which indicates whether this is a common parameters
    /// which is identical in all modules or not.
    /// </summary>
    public bool Common { get; private set; }

    /// <summary>
    /// Gets the array of enumeration values.
    /// </summary>
    public NamedValue<double>[] Enumeration { get; private set; }

    /// <summary>
    /// Gets the array of irrelevance conditions.
    /// </summary>
    public NumericalCondition[] Irrelevance { get; private set; }

    /// <summary>
    /// Gets the code as hex propertie.
    /// </summary>
    /// <value>
    /// The code as hex string.
    /// </value>
    public string CodeAsHex
    {
      // The code is cast to ushort and printed as four upper-case hex digits, so a code of 26
      // shows as "0x001A". Only the low 16 bits of the code are shown, so codes that differ above
      // bit 15 would print the same text.
      get { return string.Format(@"0x{0:X4}", (ushort)Code); }
    }

    /// <summary>
    /// Gets name in current language if it exists, otherwise nickname.
    /// </summary>
    public string Name
    {
      get {
        // The language is read from the Localizer on every call rather than stored, so the name
        // follows a language switch made at run time.
        string name = (Localizer.IsGerman) ? German : English;
        // A null, empty or whitespace-only translation counts as missing, and the nickname is used
        // instead. If the nickname is also empty, that empty value is returned as it is.
        if (!string.IsNullOrWhiteSpace(name)) {
          return name;
        }
        return Nickname;
      }
    }

    /// <summary>
    /// ToString method override.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String"/> that represents this instance.
    /// </returns>
    public override string ToString()
    {
      // The hex code comes before the nickname, so lists that display descriptors through ToString
      // group by parameter code and not by name.
      return Strings.WordSequence(CodeAsHex, Nickname);
    }
  }
}
