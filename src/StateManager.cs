/*
 * Runs one active State out of states keyed by integer. SetState only records a request; the next
 * OnThink calls OnExit on the old state, OnEnter on the new one, then the new state's OnThink in
 * the same call. Requesting the current state does nothing, and -1 means none.
 */
using System.Collections;

public class StateManager {
    public Hashtable states = new Hashtable();

    private int currentState;
    private int nextState;

    public StateManager() {
        currentState = -1;
        nextState = -1;
    }

    public void RegisterState(int index, State state) {
        states[index] = state;
    }

    public void ClearStates() {
        states.Clear();
    }

    public void SetState(int state) {
        nextState = state;
    }
    
    public int GetCurrentState() {
        return currentState;
    }

    public void OnThink() {
        if (currentState != nextState) {
            if (currentState != -1) {
                ((State)states[currentState]).OnExit();
            }
            if (nextState != -1) {
                ((State)states[nextState]).OnEnter();
            }
            currentState = nextState;
        }

        if (currentState != -1) {
            ((State)states[currentState]).OnThink();
        }
    }
}
