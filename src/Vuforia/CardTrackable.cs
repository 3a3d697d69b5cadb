/*
 * Passes Vuforia tracking state on to the static OnFound and OnLost events and to the visibility
 * of this object's children. Start registers the component with the TrackableBehaviour on the same
 * object. From then on, each state change turns child renderers and colliders on or off. Because
 * the events are static, subscribers hear from every CardTrackable in the scene.
 */
using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom handler that implements the ITrackableEventHandler interface.
    /// </summary>
    public class CardTrackable : MonoBehaviour,
                                            ITrackableEventHandler
    {
        #region PRIVATE_MEMBER_VARIABLES

        private TrackableBehaviour mTrackableBehaviour;

        #endregion // PRIVATE_MEMBER_VARIABLES
        #region EVENTS
        public delegate void TrackerFound(string name);
        public delegate void TrackerLost();
        /// <summary>
        /// OnFound passes the name of the target's GameObject. OnLost carries no identity, so a
        /// subscriber cannot tell which target was lost.
        /// </summary>
        public static event TrackerFound OnFound;
        public static event TrackerLost OnLost;
        #endregion
        #region UNTIY_MONOBEHAVIOUR_METHODS

        void Start()
        {
            gameObject.SetActive(true);
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            // Without a TrackableBehaviour no handler is registered, and the events never fire for
            // this object.
            if (mTrackableBehaviour)
            {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }

        }

        #endregion

        #region PUBLIC_METHODS
        /// <summary>
        /// Implementation of the ITrackableEventHandler function called when the
        /// tracking state changes.
        /// </summary>
        public void OnTrackableStateChanged(
                                        TrackableBehaviour.Status previousStatus,
                                        TrackableBehaviour.Status newStatus)
        {
            // Any status other than these three counts as lost.
            if (newStatus == TrackableBehaviour.Status.DETECTED ||
                newStatus == TrackableBehaviour.Status.TRACKED ||
                newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
            {
                OnTrackingFound();
            }
            else
            {
                OnTrackingLost();
            }
        }
        #endregion // PUBLIC_METHODS

        #region PRIVATE_METHODS


        private void OnTrackingFound()
        {
            // OnFound receives the object's name before rendering and colliders are enabled.
            if (OnFound != null)
                OnFound(transform.name);
            // Passing true includes components on inactive children.
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

            // Enable rendering:
            foreach (Renderer component in rendererComponents)
                component.enabled = true;

            // Enable colliders:
            foreach (Collider component in colliderComponents)
                component.enabled = true;
        }


        private void OnTrackingLost()
        {
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

            // OnLost is raised only when this object has at least one child, but renderers and
            // colliders are disabled either way.
            if (OnLost != null && transform.childCount > 0)
                OnLost();

            // Disable rendering:
            foreach (Renderer component in rendererComponents)
                component.enabled = false;

            // Disable colliders:
            foreach (Collider component in colliderComponents)
                component.enabled = false;
        }
        #endregion
    }
}
