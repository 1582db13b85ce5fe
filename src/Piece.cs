using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Piece : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler {

    public int value; //valor que tiene el numerito que va en la celda inicial
    bool pieceIsAvaliable = true;
    bool lockedByRoulette = false;
    public Image image;
    Vector3 v3T = Vector3.zero;
    Vector3 initialPosition;
    Vector3 initialPositionAlien;
    private Vector3 v3Pivot;

    private Transform parent;
    [HideInInspector]
    public Transform pivot;

    private RectTransform rt;
    [HideInInspector]
    public CellGrid initialCell;
    [HideInInspector]
    public Animator alien;

    private float angleDiff;
    private float angle;

    public bool dragging = false;

    //Bool que controla si la pieza puede ser arrastrada o no cuando al soltarla choca con la celda contraria.
    public bool PieceIsAvailable
    {
        get
        {
            return pieceIsAvaliable;
        }
        set
        {
            pieceIsAvaliable = value;
            DisableOrEnablePiece(value);
        }
    }

    /*Bool que controla si la pieza puede ser arastrada o no cuando al soltarla han inicializado la ruleta y
    el alien está haciendo un movimiento lateral.
    */
    public bool LockedByRoulette
    {
        get
        {
            return lockedByRoulette;
        }
        set
        {
            lockedByRoulette = value;
        }
    }

    public void Awake()
    {
        if (transform.parent.GetComponent<CellGrid>())
        {
            CellGrid cell = transform.parent.GetComponent<CellGrid>();
            initialCell = cell;
            value = cell.valuePenInput;
        }


        parent = transform.parent;
        rt = gameObject.transform as RectTransform;
        FetchAlien();

        pivot = GetComponent<RectTransform>();

        // The screen point is captured once here and is never refreshed.
        v3Pivot = Camera.main.WorldToScreenPoint(pivot.position);

        // Pausing drops any piece being dragged; OnDestroy removes this handler so the static
        // event keeps no reference to a destroyed piece.
        LevelManager.OnPause += StopDrag;
    }

    public void Update()
    {
        if (dragging)
        {
            Quaternion targetRotation = transform.rotation;

            // Horizontal pointer motion tilts the piece, and the Slerp toward identity pulls it
            // back upright, which gives a swinging look while dragging.
            targetRotation.z -= Input.GetAxis("Mouse X") / 32;
            transform.rotation = Quaternion.Slerp(targetRotation, Quaternion.identity, Time.deltaTime * 4);
        }
    }

    private void OnDestroy()
    {
        LevelManager.OnPause -= StopDrag;
    }

    //Buscar alien en hijo (referencia de representación).
    public bool FetchAlien()
    {
        if (gameObject.transform.childCount != 0)
        {
            alien = gameObject.transform.GetChild(0).GetComponent<Animator>();
            return true;
        }

        return false;
    }

    //Quitar a ese alien de hijo (referencia de representación).
    public void RemoveAlien()
    {
        if (gameObject.transform.childCount != 0)
        {
            // Destroy only takes effect at the end of the frame, so the child is detached as well;
            // otherwise GetChild(0) in FetchAlien would still return the old alien.
            Destroy(gameObject.transform.GetChild(0).gameObject);
            gameObject.transform.GetChild(0).parent = null;
        }
    }

    //Añadir alien como hijo (referencia de representación).
    public void AddAlien(GameObject alien)
    {
        if(gameObject.transform.childCount != 0)
        {
            RemoveAlien();

        }

        if (rt == null)
        {
            rt = gameObject.transform as RectTransform;
        }

        // The new alien becomes child 0, which is where FetchAlien expects to find it.
        Instantiate(alien, transform.position, transform.rotation, transform);


        FetchAlien();
    }

    //Función para asignar la posición inicial de la pieza cada vez que se arrastra si no esta bloqueada por la ruleta y empezar a minijuego del alien.
    public void OnBeginDrag(PointerEventData eventData) 
	{
        if (!LockedByRoulette)
        {
			SfxManager.instance.PlaySfx ((int)SFXBuckets.Interface, 0);

        // The value is read again from the parent cell, because the cell's value may have changed
        // since Awake.
        if (transform.parent.GetComponent<CellGrid>())
        {
            CellGrid cell = transform.parent.GetComponent<CellGrid>();
            value = cell.valuePenInput;
        }

        initialPosition = transform.position;

        // A missing alien is fetched again here; without one, the check below returns before the
        // drag begins.
        if (alien != null || FetchAlien())
            initialPositionAlien = alien.gameObject.transform.position;
			
			

        // Turning raycasts off lets drop events reach whatever lies under the pointer rather than
        // this piece.
        image.raycastTarget = false;
        // The piece is moved under the canvas so it draws above the grid and is not clipped by its
        // cell; DropPiece puts it back under the parent recorded in Awake.
        transform.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform);


        eventData.pointerDrag.gameObject.GetComponent<Piece>().GetComponent<Animator>().SetTrigger("Drag");

            if (alien == null)
            {
                if (!FetchAlien())
                    return;
            }

            if(!alien.GetComponent<Animator>().enabled)
                alien.GetComponent<Animator>().enabled = true;

            alien.SetInteger("AlienState", 1);
            if(alien.GetComponent<MeshRenderer>() != null)
                alien.GetComponent<MeshRenderer>().sortingLayerName = "Drag";
            else if (alien.GetComponent<SpriteRenderer>() != null)
                alien.GetComponent<SpriteRenderer>().sortingLayerName = "Drag";
            alien.transform.position = transform.position;

            VoiceManager.instance.PlayVoice(GetComponent<AudioSource>(),value, typeVoices.Drag);
            alien.GetComponent<AlienParticleSystems>().EnableTrail();

            dragging = true;

        
        }
	}

    //Función para mover cada frame la pieza seleccionada a la posición del raton si no esta bloqueada por la ruleta.
	public void OnDrag(PointerEventData eventData) 
	{
        if (!LockedByRoulette)
        {
            if (dragging)
            {
                Vector3 pointerPosition = Input.mousePosition;
                // A fixed depth of 100 from the camera places the piece on a plane for
                // ScreenToWorldPoint, which needs a distance for a perspective camera.
                pointerPosition.z = 100f;

                transform.position = Camera.main.ScreenToWorldPoint(pointerPosition);
            }
		}
	}

    //Función para devolver la pieza a su posición inicial si no está bloqueada por la ruleta y está siendo arrastrada.
    public void StopDrag()
    {
        DropPiece();
    }

    private void DropPiece()
    {
        if (!LockedByRoulette)
        {

            if(dragging)
            {
                // Raycasts come back only for available pieces, so a piece disabled during the
                // drag stays unclickable.
                if (PieceIsAvailable)
                {
                    image.raycastTarget = true;
                }

                transform.position = initialPosition;
                transform.rotation = Quaternion.identity;
                // parent is the transform recorded in Awake, so the piece always returns to its
                // original cell and never to a cell it was dropped on.
                transform.SetParent(parent);
                if (initialCell != null)
                {
                    GetComponent<Animator>().ResetTrigger("Drag");
                    GetComponent<Animator>().SetTrigger("Idle");
                }
                else
                {
                    GetComponent<Animator>().SetTrigger("Idle");
                    GetComponent<Animator>().ResetTrigger("Drag");
                }

                // If no alien is found, dragging stays true and the piece remains in the dragging
                // state.
                if (alien == null)
                {
                    if (!FetchAlien())
                        return;
                }

                alien.gameObject.transform.position = initialPositionAlien;
                alien.SetInteger("AlienState", 0);
                alien.GetComponent<AlienParticleSystems>().DisableTrail();
                if (alien.GetComponent<MeshRenderer>() != null)
                    alien.GetComponent<MeshRenderer>().sortingLayerName = "ForeGround";
                else if (alien.GetComponent<SpriteRenderer>() != null)
                    alien.GetComponent<SpriteRenderer>().sortingLayerName = "ForeGround";

                dragging = false;
            }
        }
    }

    //Función para colocar la pieza en la posición inicial y desactivar el minijuego del alien si esta se suelta y no esta bloqueada por la ruleta.
    public void OnEndDrag(PointerEventData eventData) 
	{
        DropPiece();
    }

    //Función para activar o desactivar la posibilidad de arrastrar la pieza.
    private void DisableOrEnablePiece(bool available)
    {
        if (!available)
        {
            image.raycastTarget = false;
            if (alien != null)
            {
                alien.SetBool("Disabled", true);
            }
        }
        else
        {
            if (alien == null)
                FetchAlien();

            if (alien != null)
            {
                alien.SetBool("Disabled", false);
            }

            image.raycastTarget = true;
        }
    }

    /*Función para controlar que si se le hace click a una pieza y la ruleta no está girando ésta vuelve a su celda de inicio
    quitándole del centro.
    */
    public void OnPointerClick(PointerEventData eventData)
    {
        // While the roulette blocks movement, clicks do nothing, even on locked pieces.
        if (PiecesManager.instance.blockMovementRoulette)
            return;

        // A locked piece can only be sent back when the roulette has stopped.
        if (lockedByRoulette && !PiecesManager.instance.roulette.Moving)
        {
            PiecesManager.instance.MovePieceToCenter(this);
        }
    }
}
