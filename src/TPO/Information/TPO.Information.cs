/*
 * Declares the unsafe delegate that reads Count INFO_DESC entries for a session.
 */
namespace TPO.Information
{
   public unsafe delegate void GetInformationEventHandler(SESSION Session, INFO_DESC* pInfo, uint Count, void* pProcessCallBack);        
}
