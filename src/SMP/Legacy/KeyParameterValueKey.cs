/*
 * Holds one allowed value of a key parameter: its number and its display label.
 */
namespace Selvinex.SMP.Legacy
{
    internal struct KeyParameterValueKey
    {
        internal KeyParameterValueKey(decimal number, string text)
        {
            // Assigning a default value first sets every field before the auto-properties are
            // written, as a struct constructor requires.
            this = new KeyParameterValueKey();
            Number = number;
            this.Text = text;
        }
        public decimal Number { get; private set; }
        public string Text { get; private set; }
    }
}
