using UnityEngine;

/// <summary>
/// Score of a maths round: the points of a timed round, or the correct answers against the
/// target ("2/3") of a sage's round.
/// </summary>
public class MathScoreboard : MonoBehaviour
{
    [Tooltip("Shows the score. Left empty, the first EasyFontTextMesh in the children")]
    public EasyFontTextMesh scoreText;

    int _score;
    int _target;
    bool _hasTarget;

    void Awake()
    {
        if (scoreText == null)
            scoreText = GetComponentInChildren<EasyFontTextMesh>(true);

        Refresh();
    }

    public int Score
    {
        get => _score;
        set { _score = value; Refresh(); }
    }

    public int Target
    {
        get => _target;
        set { _target = value; Refresh(); }
    }

    public bool HasTarget
    {
        get => _hasTarget;
        set { _hasTarget = value; Refresh(); }
    }

    void Refresh()
    {
        if (scoreText == null)
            return;

        scoreText.Text = _hasTarget ? _score + "/" + _target : _score.ToString();
    }
}
