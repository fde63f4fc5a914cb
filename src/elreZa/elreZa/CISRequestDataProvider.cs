/*
 * Exposes a native submission context as a CIS request form. Initialise prepares the context, then
 * builds a contractor provider and a subcontractor provider from the same pointer. The properties
 * pass those objects, or native lookups, to the submission process. The subcontractor provider
 * serves as both the iterator and the current subcontractor, and a successful completion records
 * the last submitted date.
 */
using System;
using System.Runtime.InteropServices;

public class CISRequestDataProvider : ICISRequestDataProvider1, IOutgoingFormDataProvider, ISubmissionProcessNotify1, ISubmissionProcessNotify2
{
private unsafe CSubmissionContext* m_pContext;
private ContractorDataProvider2 m_pContractor;
private SubcontractorDataProvider m_pSubcontractors;

public virtual IContractorDataProvider1 Contractor
{
get
{
	return m_pContractor;
}
}
public virtual unsafe YesNoNAType1 Declaration
{
get
{
	YesNoNAType1 eDeclaration = NativeMethods.GetCISDeclaration(m_pContext);
	GC.KeepAlive(this);
	return eDeclaration;
}
}
public virtual IIterator1 Iterator
{
get
{
	return m_pSubcontractors;
}
}

public virtual CISRequestActionType1 Action
{
	get
	{
		// Before Initialise has run there is no subcontractor provider, so the action falls back
		// to Verify.
		if(m_pSubcontractors != null)
		{
			return m_pSubcontractors.GetAction();
		}

	return CISRequestActionType1.Verify;
	}
}

public virtual ISubcontractorDataProvider1 Subcontractor
{
get
{
	return m_pSubcontractors;
}
}
public virtual unsafe ICISResponseAction1 ResponseHandler
{
get
{
	// Each read builds a fresh handler bound to the stored context.
	CISResponseAction pResponseAction = new CISResponseAction();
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
	// The context is prepared before either child provider reads from it.
	NativeMethods.PrepareSubmissionContext(pContext);
	m_pContractor = new ContractorDataProvider2();
	m_pContractor.Initialise(pContext);
	m_pSubcontractors = new SubcontractorDataProvider();
	m_pSubcontractors.Initialise(pContext);
	GC.KeepAlive(this);
}

public CISRequestDataProvider()
{
}
}
