using UnityEngine;

//Animation parameters are referenced as const string for code changing process safety.
public static class AnimationConst
{
    /// <summary>
    /// Plain tag strings rather than Animator parameters.
    /// </summary>
    public const string STRING_HIT_TAG = "hit";
    public const string STRING_END_TAG = "end";

    public const string BOOL_PARAM_GROUND = "Ground"; //Type bool
    public const string BOOL_PARAM_RUN = "Run";	//Type bool
    public const string BOOL_PARAM_SPRINT = "Sprint";	//Type bool
    public const string BOOL_PARAM_HIGHSPRINT = "HighSprint";	//Type bool

    public const string BOOL_PARAM_ENLARGE = "Enlarge";	//Type bool
    public const string TRIGGER_PARAM_JUMP = "JumpTrigger";    //Type Trigger
    public const string TRIGGER_PARAM_DOUBLEJUMP = "Jump2Trigger";    //Type Trigger
    public const string TRIGGER_PARAM_DAMAGE = "DamageTrigger";    //Type Trigger
    /// <summary>
    /// Dead has no type note but is named as a bool.
    /// </summary>
    public const string BOOL_PARAM_DEAD = "Dead";
    public const string BOOL_PARAM_SLIDE = "Slide";	//Type bool
    public const string BOOL_PARAM_MAGNET = "Magnet";	//Type bool
    public const string BOOL_PARAM_PETATTACK = "PetAttack";	//Type bool
    public const string FLOAT_PARAM_VELOCITY_Y = "VelocityY"; //Type float
    /// <summary>
    /// The Animator parameter is "Size", not the constant's name.
    /// </summary>
    public const string FLOAT_PARAM_ENLARGESIZE = "Size"; //Type float
    public const string TRIGGER_PARAM_REVIVE = "Revive";    //Type Trigger
}
