/// <summary>
/// DOTweenActions enums 
/// </summary>
public class DOTweenActionsEnums
{
    /// <summary>
    /// Members take the values 0 to 3 in declaration order, so reordering them changes their
    /// numbers.
    /// </summary>
    public enum TweenId
    {
        None, UseString, UseTag, UseGameObject
    }

    public enum SelectedEase { EaseType, AnimationCurve }

    public enum Target
    {
        Value, GameObject
    }
}
