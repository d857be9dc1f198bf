/*
 * Declares a listener contract with one method that receives a TimeEvent.
 */
namespace Selvinex.Common {

	public interface IListener {
		void OnEvent(TimeEvent e);
	}
}
