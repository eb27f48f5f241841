/*
 * Shows the last two strings passed to AddText on two lines. Start must run before AddText is
 * called. The first call gives an empty top line, because null concatenates as an empty string.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextShowEnemy : MonoBehaviour
{
    Text textShowEnemy;

    string m_str1;
    string m_str2;

    void Start()
    {
        textShowEnemy = GetComponent<Text>();
    }

    public void AddText(string str)
    {
        m_str1 = m_str2;
        m_str2 = str;

        textShowEnemy.text = m_str1 + "\n" + m_str2;
    }

}
