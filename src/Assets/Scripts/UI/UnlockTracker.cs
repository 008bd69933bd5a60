/*
 * Has no fields or behaviour apart from an empty public constructor.
 */
using UnityEngine;

public class UnlockTracker{

    public UnlockTracker()
    {

    }
}
