using System;

using Selvinex.Common;

namespace Selvinex.IO
{
	/// <summary>Runs the device scan of a CAN vendor on its own thread, as VectorCanScan does.</summary>
	internal class CanPortScan<T> : TaskThread
	{
		private Func<T[]> scan;

		public T[] Result = new T[0];

		private CanPortScan(Func<T[]> scan)
		{
			this.scan = scan;
		}

		protected override void ExecuteTask()
		{
			Result = scan();
		}

		/// <summary>The scan is given up to three seconds; if it does not finish, the result is empty.</summary>
		public static T[] Find(Func<T[]> scan)
		{
			CanPortScan<T> task = new CanPortScan<T>(scan);
			task.Launch();
			task.Terminate(3000);
			return task.Result;
		}
	}
}
