/*
 * Connects each DigicodeKey under this object to a callback: every key's parent EventTrigger gets
 * a PointerDown entry that passes that key on. A null callback links nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace TalreLin.School.Hub.Digipad
{
    public class DigipadLinker : MonoBehaviour
    {
        public delegate void LinkFunction( DigicodeKey _key );

        public void Link( LinkFunction Link )
        {
            // If no function given : return
            if( Link == null )
                return;
            DigicodeKey[] keys = transform.GetComponentsInChildren<DigicodeKey>();
            for( int i = 0; i < keys.Length; ++i )
            {
                // The local copy gives each lambda its own key instead of the shared loop
                // variable.
                DigicodeKey key = keys[i];
                EventTrigger.Entry trigger = new EventTrigger.Entry();
                trigger.eventID = EventTriggerType.PointerDown;
                trigger.callback.AddListener(( data ) => Link( key ) );
                key.transform.parent.GetComponent<EventTrigger>().triggers.Add( trigger );
            }
        }
    }
}
