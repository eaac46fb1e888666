/// <summary>
/// Lists two selectable kinds: TAP_INTERACTABLE and TIME_INTERACTABLE.
/// </summary>
public enum SelectableType { TAP_INTERACTABLE, TIME_INTERACTABLE }
