/*
 * Shows the level time as minutes:seconds every frame. For example, 125.7 s truncates to 125 and
 * displays as "2:05".
 */
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.UI;
public class UpdateLevelTime : MonoBehaviour
{
    private Text _text;

    void Start()
    {
        _text = GetComponent<Text>();
    }

    void Update()
    {
        _text.text = string.Empty + string.Format("{0}:{1:00}", ((int)LevelManager.Instance.LevelTime / 60), ((int)LevelManager.Instance.LevelTime % 60));
    }
}
