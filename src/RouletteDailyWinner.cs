/*
 * Spins a wheel without UI, kept as a single instance. StartSpinWheel picks a random speed,
 * SpinWheel rotates this object each frame until speed falls to thresholdSpeed or below, and then
 * the recorded actualPiece goes to WorldMapManager.instance.ReclaimPrize. ReduceSpeed brakes every
 * time it is called, with no probability check, and records the braking piece, so the prize is the
 * piece from the last call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RouletteDailyWinner : MonoBehaviour
{
    public static RouletteDailyWinner instance;
    public float maxSpinSpeed;
    public float minSpinSpeed;
    public float thresholdSpeed;
    public float maxBrakeSpeed;
    public float minBrakeSpeed;
    float speed;
    public PieceRouletteDailyWinner actualPiece;
    bool spinning;

    public Animator marker;

    /// <summary>
    /// The first instance to run Start is kept, and later copies destroy their GameObject.
    /// </summary>
    public void Start() {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }
    }

    public void StartSpinWheel() {
        if (!spinning) {
            spinning = true;
            speed = Random.Range(minSpinSpeed, maxSpinSpeed);
            StartCoroutine(SpinWheel());
        }
    }

    IEnumerator SpinWheel() {
        while (speed > thresholdSpeed) {
            // One step per frame, in degrees per second scaled by the frame time.
            transform.Rotate(Vector3.back, speed * Time.deltaTime);
            marker.SetFloat("Speed", speed / maxSpinSpeed);
            yield return new WaitForEndOfFrame();
        }
        spinning = false;
        marker.SetFloat("Speed", .1f);
        WorldMapManager.instance.ReclaimPrize(actualPiece);
        yield return null;
    }

    public void ReduceSpeed(PieceRouletteDailyWinner piece) {
        speed -= Random.Range(minBrakeSpeed, maxBrakeSpeed);
        actualPiece = piece;
    }

    public void ResetPrizePieceAnimation() {
        actualPiece.GetComponent<Animator>().SetBool("Grow", false);
    }
}
