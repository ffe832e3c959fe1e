/// <summary>
/// Told when a modifier takes its first step and when it reaches its end.
/// </summary>
public interface IModifierListener
{
    void onModifierStarted(BaseModifier modifier);
    void onModifierFinished(BaseModifier modifier);
}
