using System;
using System.Collections.Generic;

/// <summary>
/// A level's tutorial as read from its JSON file: the lines shown one after another.
/// </summary>
[Serializable]
public class TutorialAsset {
    public List<TutorialLine> lines;
}

[Serializable]
public class TutorialLine {
    public string text;
}
