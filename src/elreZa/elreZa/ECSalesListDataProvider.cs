/*
 * Exposes a native submission context as an EC sales list form. Initialise prepares the context
 * and builds one EC sale provider, which serves as both the iterator and the current sale, and a
 * successful submission records the last submitted date.
 */
using System;
using System.Runtime.InteropServices;

public class ECSalesListDataProvider : IECSalesListDataProvider1, IECSalesListDataProvider2, IOutgoingFormDataProvider, ISubmissionProcessNotify1, ISubmissionProcessNotify2
{
private unsafe CSubmissionContext* m_pContext;
private ECSaleDataProvider m_pECSales;

public virtual IIterator1 Iterator
{
get
{
	return m_pECSales;
}
}
public virtual IECSaleDataProvider1 ECSale
{
get
{
	return m_pECSales;
}
}
public virtual unsafe IECSalesListAction1 ResponseHandler
{
get
{
	// Each read creates a new response handler initialised with the stored context.
	ECSalesListResponseAction pResponseAction = new ECSalesListResponseAction();
	pResponseAction.Initialise(m_pContext);
	return pResponseAction;
}
}


public virtual void SubmissionPosted()
{
}
public virtual unsafe void SubmissionComplete([In][Out] ref SubmissionResult eResult)
{
	if(eResult == SubmissionResult.Success)
	{
		NativeMethods.RecordLastSubmittedDate(m_pContext);
	}
	GC.KeepAlive(this);
}
public unsafe void Initialise(/*native*/ CSubmissionContext* pContext)
{
	m_pContext = pContext;
	// Preparation runs before the sale provider reads the context.
	NativeMethods.PrepareSubmissionContext(pContext);
	m_pECSales = new ECSaleDataProvider();
	m_pECSales.Initialise(pContext);
	GC.KeepAlive(this);
}

public ECSalesListDataProvider()
{
}
}
