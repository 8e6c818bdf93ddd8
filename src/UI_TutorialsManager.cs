/*
 * Shows one tutorials panel at a time: enabling restarts at the first, each NextTutorialOn call
 * advances, and stepping past the last hides every panel and deactivates this object.
 */
using UnityEngine;

/// <summary>
/// 튜토리얼 단계를 하나씩 보여준다. 마지막 단계 다음에는 꺼진다.
/// </summary>
public class UI_TutorialsManager : MonoBehaviour
{
    [SerializeField]
    private GameObject[] tutorials;
    private int tutorialNum;

    void OnEnable()
    {
        // Starting at -1 lets the increment in NextTutorialOn land on index 0; with an empty array
        // that first call already deactivates the object.
        tutorialNum = -1;
        NextTutorialOn();
    }

    public void NextTutorialOn()
    {
        tutorialNum++;
        for (int i = 0; i < tutorials.Length; i++)
        {
            tutorials[i].SetActive(i == tutorialNum);
        }
        if (tutorialNum >= tutorials.Length)
        {
            gameObject.SetActive(false);
        }
    }
}
