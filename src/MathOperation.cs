using UnityEngine;

/// <summary>
/// The board's operation "A op B = C": three holes, the sign, and the check made once the three
/// holes hold landed tiles.
/// </summary>
public class MathOperation : MonoBehaviour
{
    public enum OperationType
    {
        addition,
        substraction,
        product,
        divission
    }

    /// <summary>
    /// How the result of A op B is compared with C. The first value is the default of a round.
    /// </summary>
    public enum ComparisonType
    {
        equal,
        greater,
        less
    }

    [Tooltip("Holes in order A, B, C. Left empty, the MathHole children are taken in order")]
    public MathHole[] _holes;

    [Tooltip("Shows the operation's sign (+ - x :)")]
    public EasyFontTextMesh operationSign;
    [Tooltip("Shows the comparison's sign (= > <)")]
    public EasyFontTextMesh comparisonSign;

    OperationType _operation;
    ComparisonType _comparison;

    public OperationType Operation
    {
        get => _operation;
        set
        {
            _operation = value;

            if (operationSign != null)
            {
                if (_operation == OperationType.addition)
                    operationSign.Text = "+";
                else if (_operation == OperationType.substraction)
                    operationSign.Text = "-";
                else if (_operation == OperationType.product)
                    operationSign.Text = "x";
                else
                    operationSign.Text = ":";
            }
        }
    }

    public ComparisonType Comparison
    {
        get => _comparison;
        set
        {
            _comparison = value;

            if (comparisonSign != null)
            {
                if (_comparison == ComparisonType.equal)
                    comparisonSign.Text = "=";
                else if (_comparison == ComparisonType.greater)
                    comparisonSign.Text = ">";
                else
                    comparisonSign.Text = "<";
            }
        }
    }

    void Awake()
    {
        if (_holes == null || _holes.Length < 3)
            _holes = GetComponentsInChildren<MathHole>(true);

        for (int i = 0; i < _holes.Length; i++)
            _holes[i].operation = this;

        // Shows the signs of the default operation until a round sets its own.
        Operation = _operation;
        Comparison = _comparison;
    }

    /// <summary>
    /// c = a op b. False when there is no whole result: a division by 0 or with a remainder.
    /// </summary>
    public bool SolveOperation(int a, int b, out int c)
    {
        c = 0;

        switch (_operation)
        {
            case OperationType.addition:
                c = a + b;
                return true;
            case OperationType.substraction:
                c = a - b;
                return true;
            case OperationType.product:
                c = a * b;
                return true;
            default:
                if (b == 0 || a % b != 0)
                    return false;
                c = a / b;
                return true;
        }
    }

    /// <summary>
    /// True when "a op b" compared with c holds: 3 + 4 = 7, 12 : 5 never.
    /// </summary>
    public bool CheckOperation(int a, int b, int c)
    {
        int result;

        if (!SolveOperation(a, b, out result))
            return false;

        if (_comparison == ComparisonType.greater)
            return result > c;
        if (_comparison == ComparisonType.less)
            return result < c;

        return result == c;
    }

    /// <summary>
    /// Called by a tile when it lands in a hole. With the three holes holding landed tiles, a right
    /// operation frees them and scores; a wrong one sends the player's tiles back to their places.
    /// </summary>
    public void TileLanded()
    {
        for (int i = 0; i < 3; i++)
        {
            if (_holes[i].Empty || !_holes[i].Tile.InHole)
                return;
        }

        MathTile a = _holes[0].Tile;
        MathTile b = _holes[1].Tile;
        MathTile c = _holes[2].Tile;

        if (CheckOperation(a.Value, b.Value, c.Value))
        {
            // The best bonus of the three tiles counts: gold x2, diamond x3.
            int multiplier = Mathf.Max(a.Multiplier, Mathf.Max(b.Multiplier, c.Multiplier));
            bool clock = a.Clock || b.Clock || c.Clock;

            // Freed before scoring, so the refill sees their places empty.
            EmptyHoles();

            MathManager.Instance.OperationCorrect(multiplier, clock);
        }
        else
        {
            SendTilesBackToPlace();

            MathManager.Instance.OperationIncorrect();
        }
    }

    /// <summary>
    /// Sends the tiles in the holes away, 20 units below, freeing holes and places.
    /// </summary>
    public void EmptyHoles()
    {
        for (int i = 0; i < _holes.Length; i++)
        {
            if (!_holes[i].Empty)
            {
                MathTile tile = _holes[i].Tile;
                _holes[i].Tile = null;
                tile.Disable(tile.transform.position + Vector3.down * 20f);
            }
        }
    }

    /// <summary>
    /// The tiles the player put in the holes fly back to their places; prefilled ones stay.
    /// </summary>
    public void SendTilesBackToPlace()
    {
        for (int i = 0; i < _holes.Length; i++)
        {
            if (!_holes[i].Empty && !_holes[i].Tile.Prefill)
            {
                _holes[i].Tile.FlyBack();
            }
        }
    }

    /// <summary>
    /// First empty hole that is not prefilled, or null.
    /// </summary>
    public MathHole GetFreeHole()
    {
        for (int i = 0; i < _holes.Length; i++)
        {
            if (_holes[i].Empty && !_holes[i].Prefilled)
                return _holes[i];
        }
        return null;
    }
}
