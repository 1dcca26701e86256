/// <summary>
/// Base state whose enter, exit and per-frame hooks do nothing; subclasses override them.
/// </summary>
public class State {
    public State() {
    }

    public virtual void OnEnter() {
    }

    public virtual void OnExit() {
    }

    public virtual void OnThink() {
    }
}
