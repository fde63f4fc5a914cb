/// <summary>
/// Stores the submission context pointer passed to SetContext and exposes nothing else.
/// </summary>
public class HMRCDataProvider : IOutgoingFormData
{
private unsafe CSubmissionContext* m_pContext;

public unsafe void SetContext(/*native*/ CSubmissionContext* pContext)
{
	m_pContext = pContext;
}

public HMRCDataProvider()
{
}
}
