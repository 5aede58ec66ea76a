/*
 * Two options, Yes as 0 and No as 1, so the default means Yes.
 */
using UnityEngine;

public enum YesNoOption
{
    Yes,
    No,
}
