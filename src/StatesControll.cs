/*
 * Empty state machine behaviour; adds nothing to Unity's base class.
 */
using UnityEngine;

public class StatesControll : StateMachineBehaviour {
}
