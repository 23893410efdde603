/*
 * Holds one set of exhaust emitter parameters and a getParamsFromParent flag, with no logic of its
 * own.
 */
using UnityEngine;

public class SingleExhaustParams : Base {

    public ExhaustEmitter.Params parameters;    
    public bool getParamsFromParent;
}
