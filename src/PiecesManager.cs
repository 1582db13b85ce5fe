using UnityEngine;

/// <summary>
/// The roulette's nine pieces: piece n holds value n and starts at anchor n, and anchor 1 is the
/// centre. Only the piece at the centre can be dragged; a click on another turns it to the centre.
/// </summary>
public class PiecesManager : MonoBehaviour
{
    public delegate void PiecesAction();
    public static event PiecesAction OnPieceCenterIsAvailable;

    public static PiecesManager instance;
    public Roulette roulette;

    //Walkthroughs stop the clicks that turn the roulette
    public bool blockMovementRoulette;
    //While set, the availability a walkthrough gave the pieces is left as it is
    public bool blockCheckPieces;

    private const int centerAnchor = 1;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this);
            return;
        }
        // The roulette raises these without a null check.
        Roulette.OnMove += LockEveryPiece;
        Roulette.OnStop += CheckPieces;
    }

    private void Start()
    {
        CheckPieces();
    }

    private void OnDestroy()
    {
        Roulette.OnMove -= LockEveryPiece;
        Roulette.OnStop -= CheckPieces;
    }

    private void LockEveryPiece()
    {
        foreach (Roulette.RoulettePiece roulettePiece in roulette.roulettePieces)
        {
            roulettePiece.piece.GetComponent<Piece>().LockedByRoulette = true;
        }
    }

    private void CheckPieces()
    {
        foreach (Roulette.RoulettePiece roulettePiece in roulette.roulettePieces)
        {
            Piece piece = roulettePiece.piece.GetComponent<Piece>();
            piece.LockedByRoulette = roulettePiece.numPosition != centerAnchor;
            if (!blockCheckPieces)
            {
                piece.PieceIsAvailable = true;
            }
        }

        if (OnPieceCenterIsAvailable != null)
        {
            OnPieceCenterIsAvailable();
        }
    }

    /// <summary>
    /// Turns the roulette the shorter way until the piece stands at the centre.
    /// </summary>
    public void MovePieceToCenter(Piece piece)
    {
        Roulette.RoulettePiece roulettePiece = roulette.roulettePieces.Find(r => r.piece == piece.gameObject);
        int count = roulette.roulettePieces.Count;
        int forwards = Utils.mod(centerAnchor - roulettePiece.numPosition, count);
        if (forwards == 0)
        {
            return;
        }

        if (forwards <= count / 2)
        {
            roulette.IncrementGoTo(forwards);
        }
        else
        {
            roulette.DecrementGoTo(count - forwards);
        }
    }

    /// <summary>
    /// Leaves only the piece with that value available; with no value, none.
    /// </summary>
    public void DisableEveryPieceExceptSelected(int value = -1)
    {
        foreach (Roulette.RoulettePiece roulettePiece in roulette.roulettePieces)
        {
            Piece piece = roulettePiece.piece.GetComponent<Piece>();
            piece.PieceIsAvailable = piece.value == value;
        }
    }
}
