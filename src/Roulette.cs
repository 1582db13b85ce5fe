/*
 * Moves a ring of pieces along a closed chain of Bezier anchors, with each piece placed between
 * its current anchor and the next one. While Holding, drag input arrives through GoToDigital as a
 * fraction of one slot and is applied directly. On release, the leftover fraction snaps to a
 * neighbouring slot and is animated over time. IncrementGoTo and DecrementGoTo queue whole-slot
 * steps for that timed motion, which speeds up with the number of pending steps.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Roulette : MonoBehaviour
{

	public delegate void MoveAction();
	public static event MoveAction OnMove;
	public static event MoveAction OnStop;

	public float velocityFactor = 1;
	public float accelerationFactor = 1;
	[SerializeField]
	public List<RoulettePiece> roulettePieces = new List<RoulettePiece>();
	public BezierCurve bezier;
	public List<GameObject> pieces;
	public float duration;
	private bool holding;
	private bool moving;
	private float timeCounter;
	private float digitalCounter;
	private float goToDigital;
	private BezierPoint[] bezierPoints;
	private int goToAnalogic = 0;

	private void Awake () {
		// Each piece starts on the anchor with its own index, and those anchors are moved onto the
		// pieces' scene positions, so the curve needs at least as many anchors as there are
		// pieces.
		bezierPoints = bezier.GetAnchorPoints ();
		for (int i = 0; i < pieces.Count; i++) {
			roulettePieces.Add (new RoulettePiece (pieces[i], i));
			bezierPoints [i].position = pieces [i].transform.position;
		}
	}

	public float GoToDigital
	{
		get { 
			return goToDigital;
		}
		set {
			// Any nonzero drag marks the wheel as moving. A zero does not stop it; MoveRoulette
			// does that after release.
			if (value != 0) {
				Moving = true;
			}
			goToDigital = value;
		}
	}

	public bool Moving {
		get {
			return moving;
		}
		set {
			if (moving != value) {
				if (value) {
					OnMove ();
				} else {
					OnStop ();
				}
			}
			moving = value;
		}
	}

	public bool Holding {
		get {
			return holding;
		}
		set {
			if (holding != value) {
				if (value) {
					// Carries the current analogic progress over into drag progress so grabbing
					// mid-turn does not jump; the seconds become a fraction of the duration.
					digitalCounter = timeCounter / duration;
					goToAnalogic = 0;
				}
			}
			holding = value;
		}
	}

	void	Update () {
		RoulettePiece	tmp = roulettePieces [0];
		MoveRoulette ();
	}

	public void	MoveRoulette (){
		if (!Holding) {
			// On release, leftover drag progress decides the snap direction: below half the
			// duration goes back one slot, otherwise forward one.
			if (digitalCounter != 0) {
				timeCounter = digitalCounter * duration;
				digitalCounter = 0;
				if (timeCounter < 0.5 * duration) {
					goToAnalogic--;
				} else {
					goToAnalogic++;
				}
			}
			if (goToAnalogic >0) {
				GoForwardsAnalogic ();
			} else if (goToAnalogic < 0) {
				GoBackwardsAnalogic ();
			}
			if (goToAnalogic == 0) {
				Moving = false;
			} else {
				Moving = true;
			}
		} else {
			if (GoToDigital > 0) {
				GoForwardsDigital ();
			} 
			if (GoToDigital < 0) {
				GoBackwardsDigital ();
			}
			// Clearing the delta makes each drag input apply once instead of on every frame.
			GoToDigital = 0;
		}
	}

	public void	DecrementGoTo(int value){
		// Drops pending forward steps so that reversing takes effect at once.
		if (goToAnalogic >= 0) {
			goToAnalogic = 0;
		}
		// At the start of a segment, the first backward step is used up returning to progress 0
		// without moving. Here DecrementGoTo(1) gives -2: the first wrap shifts the pieces back a
		// slot at progress 1, and the second stops at 0, so the wheel moves exactly one slot.
		if (timeCounter == 0 && goToAnalogic == 0) {
			goToAnalogic--;
		}
		goToAnalogic -= value;
	}

	public void	IncrementGoTo(int value){
		if (goToAnalogic <= 0) {
			goToAnalogic = 0;
		}
		// At the end of a segment, the first forward wrap only relabels the same spot as progress
		// 0 of the next segment, so one extra step is added.
		if (timeCounter == duration) {
			goToAnalogic++;
		}
		goToAnalogic += value;
	}

	public void	GoForwardsDigital() {
		digitalCounter += GoToDigital;
		// Each whole slot of drag shifts every piece forward one anchor, wrapping from the last
		// anchor to 0. The remainder becomes the fraction within the segment.
		while (digitalCounter > 1) {
			for (int i = 0; i < roulettePieces.Count; i++) {
				if (roulettePieces [i].numPosition < bezierPoints.Length - 1) {
					roulettePieces [i].numPosition++;
				} else {
					roulettePieces [i].numPosition = 0;
				}
			}
			digitalCounter--;
		}
		for (int i = 0; i < roulettePieces.Count; i++) {
			if (roulettePieces[i].numPosition < bezierPoints.Length - 1) {
				roulettePieces[i].piece.transform.position = BezierCurve.GetPoint (bezierPoints [roulettePieces[i].numPosition], bezierPoints [roulettePieces[i].numPosition + 1], digitalCounter);
			} else {
				// The last anchor's segment runs back to anchor 0, which closes the loop.
				roulettePieces[i].piece.transform.position = BezierCurve.GetPoint (bezierPoints [roulettePieces[i].numPosition], bezierPoints [0], digitalCounter);
			}				
		}
	}

	public void	GoBackwardsDigital() {
		digitalCounter += GoToDigital;
		while (digitalCounter < 0) {
			for (int i = 0; i < roulettePieces.Count; i++) {
				if (roulettePieces [i].numPosition > 0) {
					roulettePieces [i].numPosition--;
				} else {
					roulettePieces [i].numPosition = bezierPoints.Length - 1;
				}
			}
			digitalCounter++;
		}
		for (int i = 0; i < roulettePieces.Count; i++) {
			if (roulettePieces[i].numPosition < bezierPoints.Length - 1) {
				roulettePieces[i].piece.transform.position = BezierCurve.GetPoint (bezierPoints [roulettePieces[i].numPosition], bezierPoints [roulettePieces[i].numPosition + 1], digitalCounter);
			} else {
				roulettePieces[i].piece.transform.position = BezierCurve.GetPoint (bezierPoints [roulettePieces[i].numPosition], bezierPoints [0], digitalCounter);
			}				
		}
	}

	public void	GoForwardsAnalogic() {
		// Speed grows with the number of pending steps. With both factors at 1 and three steps
		// queued, timeCounter gains four per second of frame time, and it slows as steps complete.
		timeCounter += Time.deltaTime * velocityFactor + Time.deltaTime * accelerationFactor * Mathf.Abs (goToAnalogic);
		float progress = timeCounter / duration;
		while (progress > 1) {
			for (int i = 0; i < roulettePieces.Count; i++) {
				if (roulettePieces [i].numPosition < bezierPoints.Length - 1) {
					roulettePieces [i].numPosition++;
				} else {
					roulettePieces [i].numPosition = 0;
				}
			}
			// Time past the end of the segment is discarded, so at most one slot advances per
			// frame.
			progress = 0;
			timeCounter = 0;
			goToAnalogic--;
		}
		for (int i = 0; i < roulettePieces.Count; i++) {
			if (roulettePieces[i].numPosition < bezierPoints.Length - 1) {
				roulettePieces[i].piece.transform.position = BezierCurve.GetPoint (bezierPoints [roulettePieces[i].numPosition], bezierPoints [roulettePieces[i].numPosition + 1], progress);
			} else {
				roulettePieces[i].piece.transform.position = BezierCurve.GetPoint (bezierPoints [roulettePieces[i].numPosition], bezierPoints [0], progress);
			}				
		}
	}

	public void	GoBackwardsAnalogic() {
		timeCounter -= Time.deltaTime * velocityFactor + Time.deltaTime * accelerationFactor * Mathf.Abs (goToAnalogic);
		float progress = timeCounter / duration;
		while (progress < 0) {
			goToAnalogic++;
			// The last pending backward step ends at the start of the current segment instead of
			// shifting the pieces back.
			if (goToAnalogic == 0) {
				progress = 0;
				timeCounter = 0;
			} else {
				for (int i = 0; i < roulettePieces.Count; i++) {
					if (roulettePieces [i].numPosition > 0) {
						roulettePieces [i].numPosition--;
					} else {
						roulettePieces [i].numPosition = bezierPoints.Length - 1;
					}
				}
				progress = 1;
				timeCounter = duration;
			}
		}
		for (int i = 0; i < roulettePieces.Count; i++) {
			if (roulettePieces[i].numPosition < bezierPoints.Length - 1) {
				roulettePieces[i].piece.transform.position = BezierCurve.GetPoint (bezierPoints [roulettePieces[i].numPosition], bezierPoints [roulettePieces[i].numPosition + 1], progress);
			} else {
				roulettePieces[i].piece.transform.position = BezierCurve.GetPoint (bezierPoints [roulettePieces[i].numPosition], bezierPoints [0], progress);
			}				
		}
	}


	[System.Serializable]
	public class	RoulettePiece{
		/// <summary>
		/// Index of the anchor where this piece's current segment starts. All pieces shift
		/// together.
		/// </summary>
		public int	numPosition;
		public GameObject piece;
		public RoulettePiece(GameObject piece, int numPos){
			numPosition = numPos;
			this.piece = piece;
		}
	}
}
