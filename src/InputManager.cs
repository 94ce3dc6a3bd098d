/*
 * Turns touches, or mouse clicks in the editor, into a virtual joystick plus taps on buttons and
 * interactable objects, and exposes the result through a static instance. Each frame Update reads
 * the level state, then moves through the states REPOSO, SIGUIENDO_PAD, PAUSA and INACTIVO:
 * MostrarPad grabs the pad, MoverPad turns the finger offset into _infoPad, and SoltarPad releases
 * it. ActualizaDireccionPad then derives the angle, the eight-way direction, the animation index
 * and the run flag from _infoPad. Input starts INACTIVO from Awake and only responds once
 * ActivateInput is called.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {
    static InputManager s_inputManager = null;

    public Transform pad;
    public Transform jumpButton;
    const float PAD_SCALE = 1.8f;
    float _angle;
    float _animDirection;
    public Transform directionArrow;
    SpriteRenderer _srDirectionArrow;

    [Header("Botones")]
    public LayerMask mascaraBotones;

    [Header("Interactuable")]
    public LayerMask mascaraInteractuable;

    Camera _mainCamera;
    EstadosInput _estado;
    public enum EstadosInput {
        REPOSO, SIGUIENDO_PAD, PAUSA, INACTIVO
    };
    /// <summary>
    /// Finger position minus the pad centre in world units, before it is scaled into _infoPad.
    /// </summary>
    Vector2 _posLocal;
    const float SENSIBILIDAD_PAD = 0.11f;
    const float RUN_THRESHOLD = 0.72f;
    public enum DireccionesPad {
        REPOSO, N, NE, E, SE, S, SO, O, NO
    };
    DireccionesPad _direccionPad;
    bool _running;
    bool _jumpEnabled = true;
    Vector3 _eulerDirectionArrow = Vector3.zero;
    Vector2 _vectorUp = Vector2.up;


    /// <summary>
    /// Finger id that owns the pad, or -1 when none does; 0 also stands for the mouse.
    /// </summary>
    int _dedoActual = -1;

    /// <summary>
    /// Pad offset scaled so its magnitude is at most 1; Vector2.zero means no input.
    /// </summary>
    Vector2 _infoPad = Vector3.zero;

    public float Angle {
        get { return _angle; }
    }
    public float AnimDirection {
        get { return _animDirection; }
    }

    /// <summary>
    /// Only shows or hides the jump button object; nothing in this class reads _jumpEnabled.
    /// </summary>
    public bool JumpEnabled {
        set { _jumpEnabled = value;
            jumpButton.gameObject.SetActive(value);
        }
    }

    public EstadosInput getInputState() {
        return _estado;
    }

    public Vector2 InfoPad {
        get { return _infoPad; }
    }

    public DireccionesPad DireccionPad {
        get { return _direccionPad; }
    }

    public bool Running {
        get { return _running; }
    }

    public static InputManager Instance {
        get => s_inputManager;
    }

    void Awake() {
        s_inputManager = this;
        _srDirectionArrow = directionArrow.GetComponentInChildren<SpriteRenderer>();
        // Starting INACTIVO means neither the pad nor taps respond until ActivateInput runs.
        DeactivateInput();
    }

    void Start() {
        _mainCamera = Camera.main;
        // Stops Unity from also reporting touches as mouse events, which would make the mouse
        // branches in Update handle each touch a second time.
        Input.simulateMouseWithTouches = false;
        pad.localScale = new Vector3(PAD_SCALE, PAD_SCALE, 1);
    }


    void Update() {
        
        Vector3 pos;

        //Ni muestro el pad si estoy en pausa 

        if (LevelManager.Instance.playerState == LevelManager.PlayerState.PAUSE
         || LevelManager.Instance.playerState == LevelManager.PlayerState.CINEMATIC) {
            _dedoActual = -1;
            // Deactivated input stays inactive through a pause or a cinematic.
            if (_estado != EstadosInput.INACTIVO) {
                SoltarPad();
            }
            pad.gameObject.SetActive(false);
            ActualizaDireccionPad();
        } else {
            // Update re-shows the pad after a pause or cinematic, but not while input is
            // deactivated.
            if (!pad.gameObject.activeSelf && _estado != EstadosInput.INACTIVO) {
                pad.gameObject.SetActive(true);
            }


            if (_estado == EstadosInput.SIGUIENDO_PAD) {
                bool finger = false;
                foreach (Touch t in Input.touches) {
                    if (t.fingerId == _dedoActual) {
                        pos = t.position;
                        pos.z = 8.99f;
                        pos = _mainCamera.ScreenToWorldPoint(pos);
                        MoverPad(pos);
                        finger = true;
                        break;
                    }
                }
                // If the tracked finger is no longer among Input.touches, a held left mouse button
                // keeps the pad only when the owner id is 0.
                if (!finger) { 
                    //puede que estemos simulando un toque con el mouse
                    if (Input.GetMouseButton(0) && _dedoActual == 0) {
                        pos = Input.mousePosition;
                        pos.z = 8.99f;
                        pos = _mainCamera.ScreenToWorldPoint(pos);
                        MoverPad(pos);
                        finger = true;
                    }
                }

                if (finger == true) {
                    ActualizaDireccionPad();
                } else {
                    SoltarPad();
                    ActualizaDireccionPad(); //nos aseguramos que cuando soltamos el pad ponemos a 0 todas las propiedades del pad
                }
            } else if (_estado == EstadosInput.REPOSO) {
                _dedoActual = -1;
                // Any current touch can grab the pad, whatever its phase. The first touch inside
                // the pad area wins.
                foreach (Touch t in Input.touches) {

                    pos = t.position;
                    pos.z = 8.99f;
                    pos = _mainCamera.ScreenToWorldPoint(pos);
                    if (MostrarPad(pos,t.fingerId)) {
                        _estado = EstadosInput.SIGUIENDO_PAD;
                        break;
                    }
                }

                // Mouse down only grabs the pad if no touch already took it this frame.
                if (Input.GetMouseButtonDown(0) && _dedoActual <0) {
                    pos = Input.mousePosition;
                    pos.z = 8.99f;
                    pos = _mainCamera.ScreenToWorldPoint(pos);
                    if (MostrarPad(pos,0)) {
                        _estado = EstadosInput.SIGUIENDO_PAD;
                    }
                }
            }
        }

        if (_estado != EstadosInput.INACTIVO) { //nos aseguramos que el input no esté inactivo
            
            foreach (Touch t in Input.touches) {
                // Only touches that began this frame count as taps, and the finger driving the pad
                // is skipped.
                if (t.phase == TouchPhase.Began) {       //cojo en el began porque el began es el momento en el que hago click con el raton :D
                    if (t.fingerId != _dedoActual) {
                        pos = t.position;
                        pos.z = 8.99f;
                        pos = _mainCamera.ScreenToWorldPoint(pos);


                        Collider2D colliderButton = Physics2D.OverlapPoint(pos, mascaraBotones); //para detectar si hay un boton al clickar

                        Collider2D colliderInteractuable = Physics2D.OverlapPoint(pos, mascaraInteractuable); //detecta si hemos seleccionado un objeto interactuable
                        // Buttons take priority: an interactable under the same point is ignored
                        // when a button is hit.
                        if (colliderButton) {
                            BotonPulsado(colliderButton);

                        } else if (colliderInteractuable && LevelManager.Instance.playerState != LevelManager.PlayerState.PAUSE
                            && LevelManager.Instance.playerState != LevelManager.PlayerState.TAKING_DAMAGE
                            && LevelManager.Instance.playerState != LevelManager.PlayerState.DYING) {
                            // Expects the interactable collider's parent to carry the
                            // InteractuableObject component.
                            colliderInteractuable.transform.parent.GetComponent<InteractuableObject>().Activate();
                        }
                    }
                }
            }


            // A click that just grabbed the pad set _dedoActual to 0, so that same click is not
            // also treated as a tap.
            if (Input.GetMouseButtonDown(0) && _dedoActual < 0) {
                pos = Input.mousePosition;
                pos.z = 8.99f;
                pos = _mainCamera.ScreenToWorldPoint(pos);

                Collider2D colliderButton = Physics2D.OverlapPoint(pos, mascaraBotones); //para detectar si hay un boton al clickar

                Collider2D colliderInteractuable = Physics2D.OverlapPoint(pos, mascaraInteractuable); //detecta si hemos seleccionado un objeto interactuable
                if (colliderButton) {

                    BotonPulsado(colliderButton);

                } else if (colliderInteractuable 
                    && LevelManager.Instance.playerState != LevelManager.PlayerState.PAUSE
                    && LevelManager.Instance.playerState != LevelManager.PlayerState.TAKING_DAMAGE
                    && LevelManager.Instance.playerState != LevelManager.PlayerState.DYING) { //además comprobamos que esté en estado caminando por ejemplo para no poder ejecutar automáticamente acciones al volver a jugar

                    colliderInteractuable.transform.parent.GetComponent<InteractuableObject>().Activate();
                }
            }
        }


        // Runs every frame, so the outputs always match _infoPad, including the zeroed values
        // after a release.
        ActualizaDireccionPad();

    }

    public void BotonPulsado(Collider2D colliderBoton) {

        colliderBoton.GetComponent<ButtonParent>().ButtonPressed();

    }


    /// <summary>
    /// Example: an offset of (0.9, 0) is within the 1.8 radius and gives (0.5, 0); an offset of
    /// (3.6, 0) is clamped by normalising to (1, 0).
    /// </summary>
    void MoverPad(Vector3 pos) {
        _posLocal = pos - pad.position;
        if (_posLocal.magnitude>PAD_SCALE) {
            _infoPad = _posLocal.normalized;
        } else {
            _infoPad = _posLocal/PAD_SCALE;
        }
    }

    /// <summary>
    /// The touch area has radius PAD_SCALE * 1.5 = 2.7 world units. A touch 2.5 units away grabs
    /// the pad, one 3 units away does not. It always fails during a cinematic.
    /// </summary>
    bool MostrarPad(Vector3 pos, int dedo = 0) {

        if (LevelManager.Instance.playerState == LevelManager.PlayerState.CINEMATIC) {
            return false;
        }

        if ((Vector2.Distance(pos, pad.position)) < (PAD_SCALE * 1.5f)) { //cuanto más grande el pad, mayor área para poder tocar, se coge un 1.5 de extra de cuadricula
            _dedoActual = dedo;
            _estado = EstadosInput.SIGUIENDO_PAD;
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Zeroing _infoPad makes the next ActualizaDireccionPad report REPOSO and hide the arrow.
    /// </summary>
    void SoltarPad() {
        _estado = EstadosInput.REPOSO;
        _infoPad = Vector3.zero;
    }

    void ActualizaDireccionPad() {

        // SignedAngle from the pad vector to up gives a clockwise compass angle. For example, (1,
        // 0) gives 90 and (-1, 0) gives -90, which becomes 270.
        _angle = Vector2.SignedAngle(_infoPad, _vectorUp); 
        if (_angle<0) {
            _angle += 360;
        }
        // Offsets under 0.11 of the pad radius count as no input. This zeroes every output so
        // small finger drift does not move the player.
        if (_infoPad.magnitude < SENSIBILIDAD_PAD) {
            _direccionPad = DireccionesPad.REPOSO;
            _angle = 0;
            _animDirection = 0;
            _running = false;
            _srDirectionArrow.enabled = false;
        } else {
            // Running starts above 0.72 of the radius. With PAD_SCALE 1.8 that is about 1.3 world
            // units from the centre.
            _running = _infoPad.magnitude > RUN_THRESHOLD;
            // The index is angle / 45 + 1, so 0 gives 1 (N), 90 gives 3 (E) and 270 gives 7 (O).
            // Values above 8.125 wrap down by 8, so 350 degrees gives 8.78, which becomes 0.78 and
            // then N.
            _animDirection = _angle / 45f + 1;
            if (_animDirection > 8.125f) {
                _animDirection -= 8;
            } else if (_animDirection < 0.125f) {
                _animDirection += 8;
            }
            _direccionPad = (DireccionesPad) Mathf.RoundToInt(_animDirection);
            // Wrapped values from 0.125 up to 0.5 round to 0, for example 330 degrees gives 0.33.
            // The result is remapped to NO, because 0 is the rest value.
            if (_direccionPad == DireccionesPad.REPOSO) {
                _direccionPad = DireccionesPad.NO;
            }
            // The arrow's z rotation is negated because Unity's z angle runs counterclockwise
            // while _angle runs clockwise.
            _eulerDirectionArrow.z = -_angle;
            directionArrow.eulerAngles = _eulerDirectionArrow;
            _srDirectionArrow.enabled = true;
        }
    }

    public void JumpButtonPressed() {
        PlayerMovement.Instance.StartJump();
    }

    public void DeactivateInput() {

        Debug.Log("Entrada desactivada");

        pad.gameObject.SetActive(false);

        _estado = InputManager.EstadosInput.INACTIVO;
    }

    public void ActivateInput() {

        Debug.Log("Entrada activada");

        pad.gameObject.SetActive(true);
        // SoltarPad leaves the state REPOSO with a zero offset, so nothing carries over from
        // before deactivation.
        SoltarPad();
        
    }


    /// <summary>
    /// Maps each compass value to the pad direction with the same position in the eight-way ring.
    /// </summary>
    public InputManager.DireccionesPad getDireccionPadFromCompassDirection(MyUtils.CompassDirections compassDirection) {

        switch (compassDirection) {
            case MyUtils.CompassDirections.N:
                return InputManager.DireccionesPad.N;
            case MyUtils.CompassDirections.NE:
                return InputManager.DireccionesPad.NE;
            case MyUtils.CompassDirections.E:
                return InputManager.DireccionesPad.E;
            case MyUtils.CompassDirections.SE:
                return InputManager.DireccionesPad.SE;
            case MyUtils.CompassDirections.S:
                return InputManager.DireccionesPad.S;
            case MyUtils.CompassDirections.SW:
                return InputManager.DireccionesPad.SO;
            case MyUtils.CompassDirections.W:
                return InputManager.DireccionesPad.O;
            case MyUtils.CompassDirections.NW:
                return InputManager.DireccionesPad.NO;
        }

        Debug.Log("Cannont convert compass direcition: " + compassDirection + " in direccionesPad");



        // Any compass value not listed falls through to a log message and REPOSO.
        return DireccionesPad.REPOSO;
    }



}
