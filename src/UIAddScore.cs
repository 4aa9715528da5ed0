/*
 * Shows a score change as negated text that destroys its own object once a given period has
 * passed. AddScore must be called to start the timer, and Update does nothing until then.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UIAddScore : MonoBehaviour
{
    private Text m_addedScore;
    float m_endTime;
    bool m_showText = false;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!m_showText)
        {
            return;
        }

        // Time.timeSinceLevelLoad is the clock here, the same one AddScore used to set m_endTime.
        if (m_endTime < Time.timeSinceLevelLoad)
        {
            Destroy(gameObject);
        }
    }

    public void AddScore(int addedScore, float period)
    {
        m_addedScore = GetComponent<Text>();
        // The shown value is the negation, so 5 appears as "-5".
        m_addedScore.text = (-addedScore).ToString();
        m_endTime = Time.timeSinceLevelLoad + period;
        m_showText = true;
    }
}
