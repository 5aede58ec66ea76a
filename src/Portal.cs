/*
 * Moves any collider that enters the entrance portal's trigger to the position of the exit portal.
 * Two static fields hold the single registered entrance and the single registered exit. The
 * PortalType setter removes this portal from its old slot and puts it in the new one, so the
 * portal set most recently to a type takes that slot. Awake and OnValidate run the setter again to
 * register the serialized type.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class Portal : MonoBehaviour {

    public enum ePortalType
    {
        Entrance = 0,
        Exit,
    }
    private static Portal PortalEntrance = null;
    private static Portal PortalExit = null;

    [SerializeField]
    private ePortalType _portalType;
    public ePortalType PortalType
    {
        get { return _portalType; }
        set
        {
            // The old slot is cleared only if it still points at this portal, so a portal that has
            // since taken the slot stays registered.
            switch (_portalType)
            {
                case ePortalType.Entrance:
                    if (PortalEntrance == this)
                    {
                        PortalEntrance = null;
                    }
                    break;
                case ePortalType.Exit:
                    if (PortalExit == this)
                    {
                        PortalExit = null;
                    }
                    break;
            }

            _portalType = value;

            switch (_portalType)
            {
                case ePortalType.Entrance:
                    PortalEntrance = this;
                    break;
                case ePortalType.Exit:
                    PortalExit = this;
                    break;
            }
        }
    }

	void Awake ()
    {
        // A trigger collider is needed for OnTriggerEnter2D to fire.
        collider2D.isTrigger = true;
        //设置type属性
        PortalType = PortalType;
	}

    void Start ()
    {
    
    }
	
	void Update () 
    {
	
	}

    void OnTriggerEnter2D(Collider2D c2d)
    {
        Portal myDest = null;
        // Only an entrance has a destination, so an object that arrives on the exit is not sent
        // back, and an entrance does nothing while no exit is registered.
        switch (_portalType)
        {
            case ePortalType.Entrance:
                myDest = PortalExit;
                break;
        }
        if (myDest != null)
        {
            c2d.transform.position = myDest.transform.position;
        }
    }

    void OnValidate() 
    {
        //防止在Inspector面板上手动修改类型
        PortalType = _portalType;
    }
}
