/*
 * Records a check box state change as a time event that keeps the sender and the new checked
 * value, and turns both into text.
 */
namespace Selvinex.WPF {
    class WpfCheckBoxStateChanged: Selvinex.Common.TimeEvent {
        bool                        check;
        /// <summary>
        /// The sender goes to the base event, and the flag goes through the private setter, which
        /// only this constructor calls.
        /// </summary>
        public                      WpfCheckBoxStateChanged(object sender, bool check) : base(sender) {
            this.Check      = check;
        }
        public bool                 Check {
            get {
                return this.check;
            }
            private set {
                this.check      = value;
            }
        }
        public override string      ToString() {
            // Passes the base event text and then the flag, in that order, to WordSequence.
            return Selvinex.Common.Strings.WordSequence(
                base.ToString(), 
                this.Check
            );
        }
    }
}
