using System;
using UnityEngine;

public class ChooseCharacterInput : TouchReceiver {
    
    public Action SwipeLeft;
    public Action SwipeRight;
    public Action<Gesture> Tap;
    
    void Start()
    {
        GameLogic.GetInstance().GetComponent<TouchGestures>().AddReceiver(this);
    }

    public override void OnGesture(Gesture gesture)
    {
		// make sure this screen is the top-most game only.
		// otherwise basically this does nothing.
		// This solves error where IAP takes presedence, and this swipes again.
		if (newUIManager.GetInstance().GetComponent<ModalQueue>().GetTopMostModalType() != typeof(ChooseCharacterScreen)) 
		{
			return;
		}		

        Vector2 direction = gesture.direction;

        if (gesture.type == GestureType.Swipe)
        {
            float dot = Vector2.Dot(direction, Vector2.right);

            if (dot > 0)
            {
                if (SwipeRight != null)
                    SwipeRight();
            }
            else
            {
                if (SwipeLeft != null)
                    SwipeLeft();
            }
        }
        else if (gesture.type == GestureType.Tap)
        {
            if (Tap != null)
                Tap(gesture);
        }
    }
}
