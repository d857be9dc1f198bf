/*
 * Event carrying a password box's text after a change; its string form is the base event's words
 * followed by that text.
 */
namespace Selvinex.WPF
{
	internal class WpfPasswordBoxTextChanged : Selvinex.Common.TimeEvent
	{
		public WpfPasswordBoxTextChanged(object sender, string password) : base(sender)
		{
			Password = password;
		}

		public string Password { get; private set; }

		public override string ToString()
		{
			object[] words = new object[2];
			words[0] = base.ToString();
			words[1] = Password;

			return Selvinex.Common.Strings.WordSequence(words);
		}
	}
}
