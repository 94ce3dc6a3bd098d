/*
 * Runs one round of the tile arithmetic game: level data becomes lists of allowed first operands,
 * second operands and results; tiles from a fixed pool are dealt into the board places; and each
 * reported answer updates score or time and refills the board. A round whose target is zero or
 * less is timed, with a countdown coroutine, clock and multiplier tiles and level changes by
 * correct count at the end, while a round with a positive target ends when the score reaches it.
 * The entry methods fill dataForMathGame and call Initialize, which acts only while the state is
 * disabled; StartGame then deals the first board. Awake publishes the static Instance that
 * MathInput reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MathManager : MonoBehaviour
{
    public delegate void WinAction();
    /// <summary>
    /// Raised when a target round reaches its target, just before EndGame runs.
    /// </summary>
    public static event WinAction OnWin;

	/// <summary>
	/// Read by MathInput to redirect the cursor, and it freezes the countdown in UpdateTimer.
	/// </summary>
	public bool paused;
	public GameObject pauseMenu;
	private MathInput _mathInput;

    /// <summary>
    /// Set only by exitByPauseMenu, and reported to analytics at the end of a timed round.
    /// </summary>
    bool abandon;
	public bool _isQTE;

	public EasyFontTextMesh premiosCatalejosText;

	
	/// <summary>
	/// Settings for one round; throughout this class a target of zero or less selects the timed
	/// mode.
	/// </summary>
	public struct DataNeededForAGame {

		
		public MathOperation.OperationType operation;
		public MathOperation.ComparisonType comparison;
		public int target;
		public int seconds;
		
		/// <summary>
		/// Inclusive operand ranges, used only for addition and subtraction.
		/// </summary>
		public int firstSlotMin;
		public int firstSlotMax;

		public int secondSlotMin;
		public int secondSlotMax;
		
		/// <summary>
		/// Multipliers used as operands for product and division.
		/// </summary>
		public List<int> tables;

		/// <summary>
		/// When true, the three prefill flags are only counted, and that many holes are chosen at
		/// random for each board.
		/// </summary>
		public bool randomPrefills;
		public bool prefill_1;
		public bool prefill_2;
		public bool prefill_3;

		public int successGainLevel;
		public int failsLoseLevel;
		public int pointsPerSuccess;
		public bool negativeAllowed;

	}

	/// <summary>
	/// Chances of a triple or double multiplier tile, applied to the part of the roll left over
	/// after the clock check in AssignTile.
	/// </summary>
	public float _probabilityDiamond = 0.03f;
	public float _probabilityGold = 0.08f;
	
	/// <summary>
	/// Starts at 0.2 and drops by 0.01 for each correct timed answer, down to 0.12.
	/// </summary>
	private float _probabilityOfClockReward = 0.2f;
	
	public GameObject tilePrefab;
	
	
    public MathTimer _mathTimer;
    public MathScoreboard _mathScoreboard;
    public Localizator _operationName;
    int numPrefills;
    
    public int correctOperations = 0; 
	public int incorrectOperations = 0;
	
	

    DataNeededForAGame dataForMathGame;

	public float _showSpeed = 1f;

	Animator _anim;
    
    
    void Start()
    {
        
        if (CurtainsManager.Instance && !_isQTE)
            CurtainsManager.Instance.OpenCurtains();
    }
    
    static MathManager s_mathManager = null;

    public static MathManager Instance => s_mathManager;

    /// <summary>
    /// Setting the score also updates the scoreboard display.
    /// </summary>
    int Score
    {
        get => _score;
        set
        {
            _score = value;
            _mathScoreboard.Score = _score;
        }
    }

    /// <summary>
    /// The timer shows whole seconds rounded up, so 2.1 seconds shows as 3.
    /// </summary>
    float TimeLeft
    {
        get => _timeLeft;
        set
        {
            _timeLeft = value;

            _mathTimer.Seconds = Mathf.CeilToInt(_timeLeft);
        }
    }

    int _score;
    float _timeLeft = 30f;

    public MathSettingsSO _mathSettingsTest;

    void InitializeTime(int seconds)
    {
        _timeLeft = seconds;
        _mathTimer.Initialize(seconds);
    }

    
    /// <summary>
    /// Awake sets Instance before any Start runs, and builds the tile pool here. The pool holds
    /// twice the place count plus three tiles, e.g. 23 for 10 places. Each tile is parked far to
    /// the left and kept inactive until StartGame enables the whole pool.
    /// </summary>
    void Awake()
    {
        s_mathManager = this;
        _mathOperation = FindObjectOfType<MathOperation>();
        tilePlaces = FindObjectsOfType<MathTilePlace>();
        _anim = GetComponent<Animator>();

        poolTiles = new MathTile[tilePlaces.Length * 2 + 3];

        Vector3 farPosition = Vector3.left * 20f;

        for (int i = 0; i < poolTiles.Length; i++)
        {
            GameObject go = Instantiate(tilePrefab, farPosition, Quaternion.identity, transform);
            poolTiles[i] = go.GetComponent<MathTile>();
            go.SetActive(false);
        }

        _mathInput = GetComponent<MathInput>();
        _mathInput.EnableCursor(false);
    }

    public MathTilePlace[] tilePlaces;
    MathTile[] poolTiles;

    MathOperation _mathOperation;
    /// <summary>
    /// Moves from disabled to starting in Initialize, to started in StartGame, and back to disabled
    /// in EndGame or on GoToMenu.
    /// </summary>
    MathState _state = MathState.disabled;

    /// <summary>
    /// Allowed values for the first operand, the second operand and the result; tiles are dealt
    /// from these lists and checked against them.
    /// </summary>
    List<int> _possibleA;
    List<int> _possibleB;
    List<int> _possibleC;

    /// <summary>
    /// Centers the game on the camera's x and y at z 0 before initializing.
    /// </summary>
    public void StartGameMathGameOnWiseMen()
    {
        if (_state == MathState.disabled)
        {
            dataForMathGame = MathLevelSystemManager.Instance.GetWiseMenMathGameData();
            Vector3 cameraPosition = Camera.main.transform.position;
            cameraPosition.z = 0f;
            transform.position = cameraPosition;
            Initialize();
        }
    }

    public void StartGameMathGameFromMenu(MathSettingsSO mathSettings)
    {
        if (_state == MathState.disabled)
        {
            AnalyticsManager.SendMathLevel("entra");
            dataForMathGame = MathLevelSystemManager.Instance.GetMenuMathGameData(mathSettings);
            Initialize();
        }
    }

    public void ReceiveInput(string message)
	{
        if (message == "GoToMenu")
        {
            _state = MathState.disabled;
            GoToMenu();
        }
    }
	
    /// <summary>
    /// Does nothing unless the state is disabled, so a second start request during a round is
    /// ignored.
    /// </summary>
    void Initialize()
    {
        if (_state == MathState.disabled)
        {
            if (MusicManager.Instance)
                MusicManager.Instance.PlayMusic("math", 0f);
            
            int seconds = dataForMathGame.seconds;

            // A timed round sets its clock and reward label; a target round shows the target and
            // sets the animator's Visible flag instead.
            if(dataForMathGame.target <= 0)
            {
                InitializeTime(seconds);
                _mathScoreboard.HasTarget = false;
			
				premiosCatalejosText.Text = "x"+dataForMathGame.pointsPerSuccess;

            }
            else
            {
                _mathScoreboard.Target = dataForMathGame.target;
                _mathScoreboard.HasTarget = true;
                _anim.SetBool("Visible", true);
            }


			if (GameManager.Instance != null && GameManager.Instance.isInInitialGameFlowTutorial)
			{
				dataForMathGame.randomPrefills = false; //En el tutorial inicial no tienen que haber aleatorios
			} 
			
			//El número de prefills
			numPrefills = 0;
					
			// With random prefills only the count is kept here; otherwise each hole's flag is
			// copied straight to the operation's holes.
			if (dataForMathGame.randomPrefills)
			{
				if(dataForMathGame.prefill_1)
				numPrefills++;
				if(dataForMathGame.prefill_2)
				numPrefills++;
				if(dataForMathGame.prefill_3)
				numPrefills++; 
			}
			else
			{
				holePrefilled[0] = dataForMathGame.prefill_1;
				holePrefilled[1] = dataForMathGame.prefill_2;
				holePrefilled[2] = dataForMathGame.prefill_3;
				
				for(int i = 0; i < 3; i++)
				{
					_mathOperation._holes[i].Prefilled = holePrefilled[i];
				} 
			}
			
			
            Score = 0;
            correctOperations = 0;
            incorrectOperations = 0;

            _state = MathState.starting;

            if (LevelManager.Instance)
            {   
                LevelManager.Instance.playerState = LevelManager.PlayerState.PAUSE;
				LevelManager.Instance.playingQTE = true;
			}
            
            _mathOperation.Operation = dataForMathGame.operation;
			_mathOperation.Comparison = dataForMathGame.comparison;

            if (_operationName != null)
            {
                if (_mathOperation.Operation == MathOperation.OperationType.addition)
                    _operationName.Localizar("Addition");
                else if (_mathOperation.Operation == MathOperation.OperationType.substraction)
                    _operationName.Localizar("Subtraction");
                else if (_mathOperation.Operation == MathOperation.OperationType.product)
                    _operationName.Localizar("Times tables");
                else
                    _operationName.Localizar("Division");
            }

            // Every pair from the two ranges is solved, and each new result is kept if positive or
            // if negatives are allowed. E.g. for addition, first 1..3 and second 1..2, the results
            // are 2, 3, 4 and 5.
            if (_mathOperation.Operation == MathOperation.OperationType.addition || _mathOperation.Operation == MathOperation.OperationType.substraction)
            {
                _possibleA = new List<int>();

                for (int a = dataForMathGame.firstSlotMin; a <= dataForMathGame.firstSlotMax; a++)
                {
                    _possibleA.Add(a);
                }

                // Subtraction with negatives gives the second operand the same range as the first.
                if (_mathOperation.Operation == MathOperation.OperationType.substraction && dataForMathGame.negativeAllowed)
                {
                    dataForMathGame.secondSlotMin = dataForMathGame.firstSlotMin;
                    dataForMathGame.secondSlotMax = dataForMathGame.firstSlotMax;
                }

                _possibleB = new List<int>();
                _possibleC = new List<int>();

                for (int b = dataForMathGame.secondSlotMin; b <= dataForMathGame.secondSlotMax; b++)
                {
                    _possibleB.Add(b);

                    for (int i = 0; i < _possibleA.Count; i++)
                    {
                        int c;
                        if (_mathOperation.SolveOperation(_possibleA[i], b, out c))
                        {
                            if (!_possibleC.Contains(c))
                            {
                                if(c > 0 || dataForMathGame.negativeAllowed)
                                    _possibleC.Add(c);
                            }
                        }
                    }
                }


            }
            else if (_mathOperation.Operation == MathOperation.OperationType.product || _mathOperation.Operation == MathOperation.OperationType.divission)
            {
                _possibleB = new List<int> { 
                2,
                3,
                4,
                5,
                6,
                7,
                8,
                9,
                10
                };

                _possibleA = new List<int>();

                _possibleA.AddRange(dataForMathGame.tables);

                _possibleC = new List<int>();

                // Every table times 2..10 gives the results; e.g. tables {3} give 6, 9, …, 30.
                for (int a = 0; a < _possibleA.Count; a++)
                {
                    for (int b = 0; b < _possibleB.Count; b++)
                    {
                       
                        int tempC = _possibleA[a] * _possibleB[b];

                        if (!_possibleC.Contains(tempC))
                        {
                            if (tempC > 0 || dataForMathGame.negativeAllowed)
                                _possibleC.Add(tempC);
                        }
                    }
                }

                // Division reuses the product lists rotated: the products become dividends, the
                // tables become divisors and 2..10 become quotients; e.g. 3 × 4 = 12 yields 12 ÷ 3
                // = 4.
                if (_mathOperation.Operation == MathOperation.OperationType.divission)
                {
                    List<int> tempList = _possibleA;
                    _possibleA = _possibleC;
                    _possibleC = _possibleB;
                    _possibleB = tempList;
                }
            }
        }
    }
	
    /// <summary>
    /// Enables the pool and deals a board that contains one full valid combination; the timer runs
    /// only in timed rounds.
    /// </summary>
    void StartGame()
    {
        for (int i = 0; i < poolTiles.Length; i++)
        {
            poolTiles[i].gameObject.SetActive(true);
        }
        
        MusicManager.PlayEffect("math refill");

        FillPlaces(CreateCombination());

        _state = MathState.started;

        if (dataForMathGame.target <= 0)
        {
            StartTimer();
        }
        _mathInput.EnableCursor(true);

        _mathInput.gameEnded = false;
    }

    void StartTimer()
    {
        TimeLeft = dataForMathGame.seconds;

        StartCoroutine(UpdateTimer());
    }
	
    /// <summary>
    /// Makes up to 1000 random draws of a first and second operand, and returns the first pair
    /// whose solved result is also in the allowed results. Otherwise it logs and returns 3 and 1
    /// with whatever result SolveOperation gives.
    /// </summary>
    int[] CreateCombination()
    {
        int a = 1;
        int b = 2;
        int c = 3;


        for (int tries = 0; tries < 1000; tries++)
        {
            a = _possibleA[Random.Range(0, _possibleA.Count)];
            b = _possibleB[Random.Range(0, _possibleB.Count)];

            
            if (_mathOperation.SolveOperation(a, b, out c) && _possibleC.Contains(c))
                return new int[] { a, b, c };
        }
        Debug.Log("Operación imposible con los límites propuestos");

        _mathOperation.SolveOperation(3, 1, out c);
        return new int[] { 3, 1, c };
    }
	
    /// <summary>
    /// Looks for one value that completes an operation together with two tiles already on the
    /// board. Each pass draws one untried candidate from copies of each list, then tests every pair
    /// of occupied places in both orders as the other two slots; a candidate first operand wins
    /// when CheckOperation accepts it with one tile as the second operand and the other as the
    /// result. The copies shrink each pass, so the loop stops once all are empty; a list that runs
    /// dry keeps its last drawn value.
    /// </summary>
    bool GetMagicNumber(out int magicNumber)
    {
        int a = 1;
        int b = 2;
        int c = 3;

        int currentValue1 = 1;
        int currentValue2 = 1;
        magicNumber = 0;

        List<int> possibleA = new List<int>(_possibleA);
        List<int> possibleB = new List<int>(_possibleB);
        List<int> possibleC = new List<int>(_possibleC);

        do
        {
            if (possibleA.Count > 0)
            {
                a = possibleA[Random.Range(0, possibleA.Count)];
                possibleA.Remove(a);
            }

            if (possibleB.Count > 0)
            {
                b = possibleB[Random.Range(0, possibleB.Count)];
                possibleB.Remove(b);
            }

            if (possibleC.Count > 0)
            {
                c = possibleC[Random.Range(0, possibleC.Count)];
                possibleC.Remove(c);
            }

            for (int i = 0; i < tilePlaces.Length; i++)
            {
                if (tilePlaces[i].Empty)
                    continue;

                currentValue1 = tilePlaces[i].Tile.Value;

                for (int j = i + 1; j < tilePlaces.Length; j++)
                {
                    if (i == j || tilePlaces[j].Empty)
                        continue;

                    currentValue2 = tilePlaces[j].Tile.Value;

                    if ((_possibleB.Contains(currentValue1) && _possibleC.Contains(currentValue2) && _mathOperation.CheckOperation(a, currentValue1, currentValue2)) ||
                        (_possibleB.Contains(currentValue2) && _possibleC.Contains(currentValue1) && _mathOperation.CheckOperation(a, currentValue2, currentValue1)))
                    {
                        magicNumber = a;
                        return true;
                    }

                    if ((_possibleA.Contains(currentValue1) && _possibleC.Contains(currentValue2) && _mathOperation.CheckOperation(currentValue1, b, currentValue2)) ||
                        (_possibleA.Contains(currentValue2) && _possibleC.Contains(currentValue1) && _mathOperation.CheckOperation(currentValue2, b, currentValue1)))
                    {
                        magicNumber = b;

                        return true;
                    }

                    if ((_possibleA.Contains(currentValue1) && _possibleB.Contains(currentValue2) && _mathOperation.CheckOperation(currentValue1, currentValue2, c)) ||
                        (_possibleA.Contains(currentValue2) && _possibleB.Contains(currentValue1) && _mathOperation.CheckOperation(currentValue2, currentValue1, c)))
                    {

                        magicNumber = c;

                        return true;
                    }

                }
            }

        } while (possibleA.Count > 0 || possibleB.Count > 0 || possibleC.Count > 0);

        Debug.Log("Operación imposible con los tiles presentes");
        return false;
    }

    /// <summary>
    /// Only timed rounds roll for rewards. A roll below the clock chance gives a clock tile;
    /// otherwise the remainder is rescaled to 0..1. E.g. with the clock chance at 0.2, a roll of
    /// 0.21 rescales to 0.0125, a triple, and 0.25 rescales to 0.0625, a double.
    /// </summary>
    void AssignTile(MathTilePlace place, int value)
    {
        int multiplier = 1;
        bool clockReward = false;

        if (dataForMathGame.target <= 0)
        {
            float rand = Random.value;

            if (rand < _probabilityOfClockReward)
            {
                clockReward = true;
            }
            else
            {
                float toRandom = (rand - _probabilityOfClockReward) / (1 - _probabilityOfClockReward);

                if (toRandom < _probabilityDiamond)
                {
                    multiplier = 3;
                }
                else if (toRandom < _probabilityDiamond + _probabilityGold)
                {
                    multiplier = 2;
                }
            }

        }


        // The first pool tile whose Initialize accepts takes the place; if none accepts, the place
        // stays empty.
        for (int i = 0; i < poolTiles.Length; i++)
        {
            if (poolTiles[i].Initialize(place, value, multiplier, clockReward))
            {
                break;
            }
        }
    }

    /// <summary>
    /// Required numbers go into random empty places first, and every remaining empty place gets a
    /// random value drawn with roughly equal odds from the operand, operand and result lists.
    /// Afterwards each prefilled hole i receives the tile at the i-th place of the first solution
    /// FindPossibleSolution finds, so prefilled slots always belong to one solvable operation.
    /// </summary>
    void FillPlaces(params int[] requiredNumbers)
    {
        List<MathTilePlace> emptyPlaces = new List<MathTilePlace>();

        for (int i = 0; i < tilePlaces.Length; i++)
        {
            if (tilePlaces[i].Empty)
            {
                emptyPlaces.Add(tilePlaces[i]);
            }
        }

        for (int i = 0; i < requiredNumbers.Length; i++)
        {
            if (emptyPlaces.Count > 0)
            {
                int r = Random.Range(0, emptyPlaces.Count);
                AssignTile(emptyPlaces[r], requiredNumbers[i]);
                emptyPlaces.RemoveAt(r);
            }
        }

        for (int i = 0; i < emptyPlaces.Count; i++)
        {
            float rand = Random.value;

            int value = 0;

            if (rand < 0.33f)
            {
                value = _possibleA[Random.Range(0, _possibleA.Count)];
            }
            else if (rand < 0.66f)
            {
                value = _possibleB[Random.Range(0, _possibleB.Count)];
            }
            else
            {
                value = _possibleC[Random.Range(0, _possibleC.Count)];
            }
            AssignTile(emptyPlaces[i], value);
        }

        int[] indexes = FindPossibleSolution();
		
		if (dataForMathGame.randomPrefills)
		{
			AssingRandomPrefills();	
		}
		
		for(int i = 0; i < 3; i++)
		{
			if(holePrefilled[i])
			{
				tilePlaces[indexes[i]].Tile.AutoFly(_mathOperation._holes[i]);
			}
		}
      
    }

    /// <summary>
    /// Sends every placed tile to a point 20 units below the manager.
    /// </summary>
    void EmptyPlaces()
    {
        MusicManager.PlayEffect("math refill");

        for (int i = 0; i < tilePlaces.Length; i++)
        {
            if (!tilePlaces[i].Empty)
            {
                tilePlaces[i].Tile.Disable(transform.position + Vector3.down * 20f);
            }
        }
    }

    /// <summary>
    /// A timed round loses 3 seconds, floored at zero; a target round counts the mistake for
    /// EndGame's level check.
    /// </summary>
    public void OperationIncorrect()
    {
        MusicManager.PlayEffect("math sweep");
        MusicManager.PlayEffect("math wrong");

        if (dataForMathGame.target <= 0)
        {
            TimeLeft = Mathf.Max(0f, TimeLeft - 3f);
        }
        else
        {
            incorrectOperations++;
        }
    }

    private const float _minimumProbabilityOfClockReward = 0.12f;

    /// <summary>Cantidad que se decremente la probabilidad de dar un tiempo de recompensa al jugador en cada operación resuelta.</summary>
    private const float _reductionProbabilityOfClockReward = 0.01f;

    /// <summary>
    /// A timed answer scores points per success times the tile multiplier, and a clock tile adds 3
    /// seconds capped at the round length, e.g. 28.5 of 30 becomes 30. A target answer scores 1.
    /// </summary>
    public void OperationCorrect(int multiplier, bool clockReward)
    {
        MusicManager.PlayEffect("math correct");

        if (dataForMathGame.target <= 0)
        {
            Score += dataForMathGame.pointsPerSuccess * multiplier;
            
            if (clockReward)
            {
                TimeLeft = Mathf.Min(TimeLeft + 3f, dataForMathGame.seconds);
            }

            correctOperations++;

            // Eight correct answers take the clock chance from 0.2 to its floor of 0.12.
            _probabilityOfClockReward = Mathf.Max(_minimumProbabilityOfClockReward, _probabilityOfClockReward - _reductionProbabilityOfClockReward);
        }
        else
        {
            Score += 1;
            correctOperations++;

            if (_score >= dataForMathGame.target)
            {
                _anim.SetBool("Visible", false);
                if (OnWin != null)
                    OnWin();
                EndGame();
            }
        }

        // EndGame sets the state to disabled, so a winning answer gets no refill. If the board has
        // no solution, one magic tile is added when one exists, or a new full combination
        // otherwise; if a solution remains, FillPlaces with no numbers simply refills the empty
        // places at random.
        if (_state != MathState.disabled)
        {
            if (FindPossibleSolution() == null)
            {
                int magic;

                if (GetMagicNumber(out magic))
                {
                    FillPlaces(magic);
                }
                else
                {
                    int[] combination = CreateCombination();
                    FillPlaces(CreateCombination());
                }

            }
            else
            {
                FillPlaces();
            }
        }
    }

    /// <summary>
    /// Returns the place indexes of the first three distinct occupied places whose values fit the
    /// A, B and C lists in that order and pass CheckOperation, or null if none do; it tests every
    /// ordered triple.
    /// </summary>
    int[] FindPossibleSolution()
    {
        for (int a = 0; a < tilePlaces.Length; a++)
        {
            if (tilePlaces[a].Empty || !_possibleA.Contains(tilePlaces[a].Tile.Value))
                continue;

            for (int b = 0; b < tilePlaces.Length; b++)
            {
                if (a == b || tilePlaces[b].Empty || !_possibleB.Contains(tilePlaces[b].Tile.Value))
                    continue;

                for (int c = 0; c < tilePlaces.Length; c++)
                {
                    if (c == a || c == b || tilePlaces[c].Empty || !_possibleC.Contains(tilePlaces[c].Tile.Value))
                        continue;

                    if (_mathOperation.CheckOperation(tilePlaces[a].Tile.Value, tilePlaces[b].Tile.Value, tilePlaces[c].Tile.Value))
                    {
                        return new int[] { a, b, c };
                    }
                }
            }
        }
        return null;
    }
	
    /// <summary>
    /// Clears the holes and the board, stops refills and ends the cursor's play mode. A timed round
    /// then levels up if correct answers reach successGainLevel, or down if they are at most
    /// failsLoseLevel; e.g. with 10 and 3, ten answers level up, three level down and 4 to 9 keep
    /// the level. A target round levels up with at most one mistake.
    /// </summary>
    void EndGame()
    {
        _mathOperation.EmptyHoles();
        EmptyPlaces();
		
		_state = MathState.disabled;
		
		_mathInput.gameEnded = true;
		
		if(dataForMathGame.target <= 0)
		{
			if (correctOperations >= dataForMathGame.successGainLevel)
			{
				MathLevelSystemManager.Instance.levelUpAlevelIn(dataForMathGame.operation);
			}
			else if (correctOperations <= dataForMathGame.failsLoseLevel)
			{
				MathLevelSystemManager.Instance.loseAlevelIn(dataForMathGame.operation);
			}
			
			AnalyticsManager.SendMathLevelCompleted(_score);
			AnalyticsManager.SendMathLevel(abandon ? "abandona" : "termina");
			if (GameManager.Instance)
				GameManager.Instance.spyglassesGatheredFromFinishedPuzzle = _score;

			_anim.Play("MathWinScreen");
			
			if (MusicManager.Instance)
	            MusicManager.Instance.PlayMusic("VictoryMathGame", 0f);
		}
		else
		{
			if(incorrectOperations <= 1)
			MathLevelSystemManager.Instance.levelUpAlevelIn(dataForMathGame.operation);
		}
    }

    public void GoToMenu()
    {
        if (GameManager.Instance)
        {
            CurtainsManager.Instance.ActivateCurtainsAndDo(GameManager.Instance.loadMenuSceneFromFinishedPuzzle);
        }
    }

    public delegate void TimeEndedAction(int score);
    public static event TimeEndedAction OnTimeEnded;

    /// <summary>
    /// Waits a frame before the first tick, and frames while paused do not count. exitByPauseMenu
    /// zeroing the time ends the loop at the next check, which leads into EndGame.
    /// </summary>
    IEnumerator UpdateTimer()
    {
        do
        {
            yield return null;

            if (!paused)
                TimeLeft -= Time.deltaTime;

        } while (TimeLeft > 0);

        if (OnTimeEnded != null)
            OnTimeEnded(_score);

        EndGame();
    }

    /// <summary>
    /// Uses the settings GameManager holds for a menu game, and the test settings otherwise.
    /// </summary>
    void InitializeFromAnimation()
    {
        if (GameManager.Instance != null && GameManager.Instance._mathGameFromMenu != null)
        {
            StartGameMathGameFromMenu(GameManager.Instance._mathGameFromMenu);
        }
        else
        {
            StartGameMathGameFromMenu(_mathSettingsTest);
        }


    }

    /// <summary>
    /// Pausing is refused with one second or less left. A timed round shows its own pause menu; a
    /// target round asks LevelManager to pause instead.
    /// </summary>
    public void pauseMathGame()
    {
        if (TimeLeft > 1)
        {
            if (dataForMathGame.target <= 0 && pauseMenu != null)
                pauseMenu.SetActive(true);
            else if (LevelManager.Instance != null)
                LevelManager.Instance.pauseQTE();

            paused = true;
        }
    }

    public void unPauseMathGame()
    {
        if (dataForMathGame.target <= 0 && pauseMenu != null)
            pauseMenu.SetActive(false);
        else if (LevelManager.Instance != null)
            LevelManager.Instance.unPauseQTE();

        paused = false;
    }

    /// <summary>
    /// Zeroing the time lets UpdateTimer end the round as abandoned on its next frame.
    /// </summary>
    public void exitByPauseMenu()
    {
        pauseMenu.SetActive(false);
        TimeLeft = 0;
        paused = false;
        abandon = true;
    }

    /// <summary>
    /// Picks numPrefills distinct holes out of three by retrying random picks; the count is at most
    /// 3, so the loop ends. E.g. a count of 2 marks two of the three holes.
    /// </summary>
    void AssingRandomPrefills()
    {
        bool[] holesArray = new bool[3] { false, false, false };

        int prefillsToAssign = numPrefills;

        int randomHole = 0;
        while (prefillsToAssign > 0)
        {
            randomHole = Random.Range(0, 3);
            if (!holesArray[randomHole])
            {
                holesArray[randomHole] = true;
                prefillsToAssign--;
            }
        }

        for (int i = 0; i < 3; i++)
        {
            holePrefilled[i] = holesArray[i];
            _mathOperation._holes[i].Prefilled = holePrefilled[i];
        }
    }

    /// <summary>
    /// Escape or Start toggles the pause only while a round is started.
    /// </summary>
    void Update()
    {
        if(_state == MathState.started)
        {
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("Start"))
            {
                if (paused)
                    unPauseMathGame();
                else
                    pauseMathGame();
            }
        }
    }

    /// <summary>
    /// One flag per hole, in the same order as the operation's holes.
    /// </summary>
    bool[] holePrefilled = new bool[3];

    private enum MathState
    {
        disabled,
        starting,
        started
    }
}
