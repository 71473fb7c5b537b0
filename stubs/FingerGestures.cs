// Stand-in for FingerGestures, the touch-input plug-in: its four static finger events, which the host
// raises for taps and drags.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	public delegate void FingerTapEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void FingerDragBeginEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 startPos);
	public delegate void FingerDragMoveEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 delta);
	public delegate void FingerDragEndEventHandler(int fingerIndex, Vector2 fingerPos);

	public static event FingerTapEventHandler OnFingerTap;
	public static event FingerDragBeginEventHandler OnFingerDragBegin;
	public static event FingerDragMoveEventHandler OnFingerDragMove;
	public static event FingerDragEndEventHandler OnFingerDragEnd;

	public static void RaiseFingerTap(int fingerIndex, Vector2 fingerPos) { if (OnFingerTap != null) OnFingerTap(fingerIndex, fingerPos); }
	public static void RaiseFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos) { if (OnFingerDragBegin != null) OnFingerDragBegin(fingerIndex, fingerPos, startPos); }
	public static void RaiseFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta) { if (OnFingerDragMove != null) OnFingerDragMove(fingerIndex, fingerPos, delta); }
	public static void RaiseFingerDragEnd(int fingerIndex, Vector2 fingerPos) { if (OnFingerDragEnd != null) OnFingerDragEnd(fingerIndex, fingerPos); }
}
