/*
 * Displays a row's goal and current points, and marks the goal state through its Animator and text
 * colour. It hides itself when the goal is -1.
 */
using UnityEngine;
using UnityEngine.UI;

public class RowCounter : MonoBehaviour 
{
    private const int GOAL_COLOR_ID = 3;
    private const int NORMAL_COLOR_ID = 4;
    
    public Text text;
    public ColorData colorData;

    private int goal;
    /// <summary>
    /// Starts at -1 so the first assignment of a real count differs from it.
    /// </summary>
    private int points = -1;
    
    public void Complete()
    {
        if (gameObject.activeSelf)
        {
            GetComponent<Animator>().SetTrigger("Complete");
        }
    }


    public int Points
    {
        get
        {
            return points;
        }
        set
        {
            points = value;
            // Visual updates and sound happen only while the object is active. Each assignment
            // equal to the goal plays the solve sound.
            if (gameObject.activeSelf)
            {
                GetComponent<Animator>().SetBool("Goal", points == goal);
                if (points == goal)
                {
                    Sounds.Instance.Solve();
                    text.color = colorData.Color(GOAL_COLOR_ID);
                }
                else
                {
                    text.color = colorData.Color(NORMAL_COLOR_ID);
                }
            }
        }
    }

    public int Goal
    {
        get
        {
            return goal;
        }
        set
        {
            if (value == -1)
            {
                gameObject.SetActive(false);   
            }
            text.text = value.ToString();
            goal = value;
        }
    }

}
