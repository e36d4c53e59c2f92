/*
 * Button handlers that reset the fte state or jump it to FTEStep.Complete.
 */
using UnityEngine;

public class FTESettings : MonoBehaviour
{
    public void OnClickResetFTE()
    {
        GameLogic.GetInstance().fte.Reset();
    }
		
	public void OnClickCompleteFTE()
	{
		GameLogic.GetInstance().fte.CompleteStep(FTEStep.Complete);
	}
}
