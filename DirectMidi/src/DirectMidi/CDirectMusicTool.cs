/*
 * Abstract contract for a custom tool. A subclass reports which message types and delivery mode it
 * wants, then handles each DMUS_PMSG passed to ProcessPMsg or Flush, and every method returns an
 * HR_DMUS result.
 */
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using directmidi;

namespace DirectMidi;

public abstract class CDirectMusicTool
{
	public abstract HR_DMUS Init(IDirectMusicGraph pGraph);

	public abstract HR_DMUS GetMsgDeliveryType(out DMUS_PMSGF_TOOL pdwDeliveryType);

	public abstract HR_DMUS GetMediaTypeArraySize(out uint pdwNumElements);

	public abstract HR_DMUS GetMediaTypes(DMUS_PMSGT[] padwMediaTypes, uint dwNumElements);

	public abstract HR_DMUS ProcessPMsg(IDirectMusicPerformance pPerf, DMUS_PMSG pPMSG);

	public abstract HR_DMUS Flush(IDirectMusicPerformance pPerf, DMUS_PMSG pPMSG, long rtTime);

	public CDirectMusicTool()
	{
	}
}
