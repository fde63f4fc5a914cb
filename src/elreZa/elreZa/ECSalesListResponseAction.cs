/*
 * Gathers the fields of an EC sales list receipt through setters and passes them in one call to
 * RecordECSalesListReceipt when Execute runs. The setters only cache values, so Execute passes
 * whatever is held at that moment, with null or zero for anything unset. Its iterator walks the
 * same EC sale range as ECSaleDataProvider, but it only counts entries and reads none of them.
 */
using System;
using System.Runtime.InteropServices;

public partial class ECSalesListResponseAction : IECSalesListAction1, IIterator1, IDisposable
{
private unsafe CSubmissionContext* m_pContext;
private unsafe ECSalesListResponseActionImpl* m_pImpl;
private string m_strDeclarationReference;
private string m_strReceiptTimestamp;
private int m_lSuccessfulLineCount;
private double m_dfTotalAcknowledgedSales;
private double m_dtDueDate;
private bool m_bIncludesFailedLines;

~ECSalesListResponseAction()
{
	Dispose(false);
}

private void OnDispose()
{
	FreeImpl();
}

public virtual string DeclarationReference
{
set
{
	m_strDeclarationReference = value;
}
}
public virtual string ReceiptTimestamp
{
set
{
	m_strReceiptTimestamp = value;
}
}
public virtual int SuccessfulLineCount
{
set
{
	m_lSuccessfulLineCount = value;
}
}
public virtual double TotalAcknowledgedSales
{
set
{
	m_dfTotalAcknowledgedSales = value;
}
}
public virtual DateTime DueDate
{
set
{
	// The date is stored as an OLE Automation date double, which is the form passed on to the
	// native call.
	m_dtDueDate = value.ToOADate();
}
}
public virtual IIterator1 Iterator
{
get
{
	return this;
}
}
public virtual unsafe bool MoveNext()
{
	int* pCurrent = (int*)((byte*)m_pImpl + 12);
	*pCurrent += 4;
	ECSalesListResponseActionImpl* pImpl = m_pImpl;
	bool bMore = *(int*)((byte*)pImpl + 12) != *(int*)((byte*)pImpl + 4);
	GC.KeepAlive(this);
	return bMore;
}
public virtual unsafe void Execute()
{
	NativeMethods.RecordECSalesListReceipt(m_pContext, m_strDeclarationReference, m_strReceiptTimestamp, m_lSuccessfulLineCount, m_dfTotalAcknowledgedSales, m_dtDueDate);
	GC.KeepAlive(this);
}

public unsafe void Initialise(/*native*/ CSubmissionContext* pContext)
{
	m_pContext = pContext;
	ECSalesListResponseActionImpl* pImpl = (ECSalesListResponseActionImpl*)NativeMethods.@new(16u);
	NativeMethods.GetECSaleRange(pContext, (uint*)((byte*)pImpl + 12), (uint*)((byte*)pImpl + 4));
	*(int*)((byte*)pImpl + 12) -= 4;
	m_pImpl = pImpl;
	GC.KeepAlive(this);
}

private unsafe void FreeImpl()
{
	ECSalesListResponseActionImpl* pImpl = m_pImpl;
	if(pImpl != null)
	{
		NativeMethods.delete(pImpl, 16u);
	}
	m_pImpl = null;
	GC.KeepAlive(this);
}

protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
{
	if(bDisposing)
	{
		OnDispose();
	}
	else
	{
		FreeImpl();
	}
}

public void Dispose()
{
	Dispose(true);
	GC.SuppressFinalize(this);
}
}
