/*
 * Holds objects to release together: Dispose(true) calls Dispose on each IDisposable in list order
 * and skips all other items. There is no finalizer, so nothing is released unless Dispose is
 * called.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace msclr.interop
{
internal class marshal_context : IDisposable
{
	internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

	public marshal_context()
	{
	}

	private void CleanUp()
	{
		foreach(object item in _clean_up_list)
		{
			IDisposable disposable = item as IDisposable;
			if(disposable != null)
			{
				disposable.Dispose();
			}
		}
	}

	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
	{
		if(bDisposing)
		{
			CleanUp();
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
}
