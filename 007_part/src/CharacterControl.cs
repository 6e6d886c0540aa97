global using CharacterControl = Roadster.CharacterControl;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Roadster
{
    /// <summary>
    /// A runner on the track: it holds the movement states, the per-character flags, health, the
    /// model and the per-run data, reads the player's input and turns it into swipes for the
    /// current state. PlayerControl is the player's; other runners use it as it is.
    /// </summary>
    public class CharacterControl : MonoBehaviour, IPointerDownHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [HideInInspector]
        public Transform trans;
        [HideInInspector]
        public Character character;
        [HideInInspector]
        public CharacterState characterState;
        [HideInInspector]
        public Running running;
        [HideInInspector]
        public SplineRun splineRun;
        [HideInInspector]
        public PathRun pathRun;
        [HideInInspector]
        public bool changeCharacterState;

        [HideInInspector]
        public PlayerModelController characterModelCtrl;
        [HideInInspector]
        public ShipsControl shipsContrl;
        [HideInInspector]
        public SkillControl skillControl;
        [HideInInspector]
        public TutorialManager tutorialManager;
        [HideInInspector]
        public PlayerFlags flags;

        public PlayerDate characterData = new PlayerDate();

        /// <summary>
        /// speed is the speed the runner moves at; it eases toward currentSpeed, the speed the
        /// track asks for.
        /// </summary>
        public float speed;
        public float currentSpeed = 20f;
        /// <summary>
        /// Distance between two neighbouring lanes; lanes are -1, 0 and 1.
        /// </summary>
        public float roadWidth = 10f;
        /// <summary>
        /// Ground farther below than this counts as a drop the runner falls into.
        /// </summary>
        public float fallDis = 3f;
        public float gravity = 60f;
        public float verticalSpeed = 20f;

        public bool isRowing;
        public bool isBalanceShift;
        /// <summary>
        /// Set where the touches only steer; otherwise a touch also shoots at the touched point.
        /// </summary>
        [HideInInspector]
        public bool isDirKey;
        [HideInInspector]
        public DeathType deathType = DeathType.普通陆地死亡;
        [HideInInspector]
        public int petId;

        public GameObject speedupParticle;

        /// <summary>
        /// A press that moves at least this many pixels is a swipe.
        /// </summary>
        public float minSwipeDistance = 50f;

        private Swipe m_swipe;
        private bool m_isSwipeOver;
        private float m_stopSpeed;
        private bool m_isStopped;

        public virtual void Awake()
        {
            trans = transform;
            character = GetComponent<Character>();
            running = GetComponent<Running>();
            splineRun = GetComponent<SplineRun>();
            pathRun = GetComponent<PathRun>();
            characterState = running;
            shipsContrl = GetComponent<ShipsControl>();
            skillControl = GetComponent<SkillControl>();
            flags = GetComponent<PlayerFlags>();
        }

        protected virtual void Start()
        {
            Init();
        }

        public virtual void Init()
        {
            trans = transform;
            if (flags == null)
            {
                flags = PlayerFlags.instance;
            }
            tutorialManager = TutorialManager.instance;
            if (running != null)
            {
                running.Init();
            }
            if (splineRun != null)
            {
                splineRun.Init();
            }
            if (pathRun != null)
            {
                pathRun.Init();
            }
            characterState = running;
            characterData.init(this);
        }

        void LateUpdate()
        {
            UpdateLate();
        }

        public virtual void UpdateLate()
        {
            if (characterState != null)
            {
                characterState.UpdateLate();
            }
        }

        public bool IsPlayer()
        {
            return this is PlayerControl;
        }

        public bool IsSplineRun()
        {
            return characterState != null && (characterState is SplineRun || characterState is PathRun);
        }

        /// <summary>
        /// Back to running along the ground, through the same state event the track sends.
        /// </summary>
        public void ResetRunning()
        {
            GameEventDispatcher.dispatcherEvent(this, new CharacterStateChangeEvent(CharacterStateType.Running, this));
        }

        /// <summary>
        /// A prop on the road is taken by running into it.
        /// </summary>
        void OnTriggerEnter(Collider other)
        {
            PropSpawn prop = other.GetComponent<PropSpawn>();
            if (prop != null)
            {
                prop.GetProp(this);
            }
        }

        #region input
        /// <summary>
        /// A touch shoots at the touched point unless the touches only steer this level.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            if (!isDirKey && IsPlayer() && BulletManager.instance != null)
            {
                BulletManager.instance.EnemySelected(eventData.position);
            }
        }

        /// <summary>
        /// A drag is gathered as a swipe: where it starts, and where and when it has got to.
        /// </summary>
        public void OnBeginDrag(PointerEventData eventData)
        {
            m_swipe = new Swipe();
            m_swipe.start = eventData.position;
            m_swipe.startTime = Time.time;
            m_isSwipeOver = false;
            OnDrag(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (m_swipe != null)
            {
                m_swipe.end = eventData.position;
                m_swipe.endTime = Time.time;
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            OnDrag(eventData);
            m_isSwipeOver = true;
        }

        /// <summary>
        /// A drag that has moved far enough is a swipe, taken once; one that ends short of it is
        /// dropped. While the tutorial waits for a gesture only that gesture gets through, and it
        /// gives the runner back the speed it had.
        /// </summary>
        public virtual void HandleControls()
        {
            if (m_swipe == null)
            {
                return;
            }
            SwipeDir dir = GetSwipeDir(m_swipe);
            if (dir != SwipeDir.None)
            {
                m_swipe = null;
                OnSwipe(dir);
            }
            else if (m_isSwipeOver)
            {
                m_swipe = null;
            }
        }

        /// <summary>
        /// The arrow keys swipe, for runs on a computer.
        /// </summary>
        public virtual void HandleDebugControls()
        {
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                OnSwipe(SwipeDir.Up);
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                OnSwipe(SwipeDir.Down);
            }
            else if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                OnSwipe(SwipeDir.Left);
            }
            else if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                OnSwipe(SwipeDir.Right);
            }
        }

        private SwipeDir GetSwipeDir(Swipe swipe)
        {
            Vector3 delta = swipe.end - swipe.start;
            if (delta.magnitude < minSwipeDistance)
            {
                return SwipeDir.None;
            }
            if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
            {
                return delta.x > 0 ? SwipeDir.Right : SwipeDir.Left;
            }
            return delta.y > 0 ? SwipeDir.Up : SwipeDir.Down;
        }

        private void OnSwipe(SwipeDir dir)
        {
            if (tutorialManager != null && tutorialManager.isTutorial && tutorialManager.isEnableInput)
            {
                tutorialManager.inputGesture = ToGesture(dir);
                if (tutorialManager.inputGesture != tutorialManager.curGesture)
                {
                    return;
                }
                tutorialManager.isEnableInput = false;
                currentSpeed = tutorialManager.playerSpeed;
            }
            if (characterState != null)
            {
                characterState.HandleSwipe(dir);
            }
        }

        private static Gesture ToGesture(SwipeDir dir)
        {
            switch (dir)
            {
                case SwipeDir.Up:
                    return Gesture.Up;
                case SwipeDir.Down:
                    return Gesture.Down;
                case SwipeDir.Left:
                    return Gesture.Left;
                case SwipeDir.Right:
                    return Gesture.Right;
            }
            return Gesture.None;
        }
        #endregion

        #region track
        public virtual void changeTargetTrackId(int trackId)
        {
            character.trackId = trackId;
        }

        public virtual void MoveToTargetTrack(int targetTrackId, float turnSpeed = 15)
        {
            character.trackId = targetTrackId;
        }

        /// <summary>
        /// Holds the runner where it is; the speed the track asked for is kept for RestRun.
        /// </summary>
        public void StopRun()
        {
            if (m_isStopped)
            {
                return;
            }
            m_isStopped = true;
            m_stopSpeed = currentSpeed;
            speed = 0;
            currentSpeed = 0;
        }

        public void RestRun()
        {
            if (!m_isStopped)
            {
                return;
            }
            m_isStopped = false;
            currentSpeed = m_stopSpeed;
        }
        #endregion

        #region effects
        public void showSpeedupParticle(float duration)
        {
            if (speedupParticle == null)
            {
                return;
            }
            CancelInvoke("StopSpeedParticle");
            speedupParticle.SetActive(true);
            Invoke("StopSpeedParticle", duration);
        }

        public void StopSpeedParticle()
        {
            CancelInvoke("StopSpeedParticle");
            if (speedupParticle != null)
            {
                speedupParticle.SetActive(false);
            }
        }
        #endregion

        #region events
        public virtual void OnJump()
        {
        }

        public virtual void OnRoll()
        {
        }

        public virtual void OnTurnLeft(bool isTurnBack)
        {
        }

        public virtual void OnTurnRight(bool isTurnBack)
        {
        }

        public virtual void OnBounceJump()
        {
        }

        public virtual void OnGround()
        {
        }

        public virtual void OnHurt()
        {
        }

        public virtual void OnFall()
        {
        }

        public virtual void OnDead(DeathType _deathType = DeathType.普通陆地死亡)
        {
            deathType = _deathType;
        }

        /// <summary>
        /// A revived runner lands on its feet: no jump, fall, roll, bounce or boost is left over.
        /// </summary>
        public virtual void OnResurrect()
        {
            character.isJump = false;
            character.isFall = false;
            character.isRoll = false;
            character.isBounce = false;
            character.isShot = false;
            character.isAcc = false;
            if (running != null)
            {
                running.Reset();
            }
        }

        public virtual void OnDestroyObstacle(bool isHurt, bool isEffect, int trackId)
        {
        }
        #endregion
    }
}
