using System;
using UnityEngine;

/// <summary>
/// Which side of the dialogue box the speaker's portrait shows on.
/// </summary>
public enum LinePosition { left, right }

/// <summary>
/// One line of a dialogue: who speaks, what they say, their portrait and its side.
/// </summary>
[Serializable]
public class Line
{
    public string speaker;
    public string line;
    public Sprite sprite;
    public LinePosition position;
}
