using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// The handler of the AR scene's model targets: it tells ARManager which model was found or lost.
    /// </summary>
    public class DefaultTrackableEventHandler : MonoBehaviour,
                                            ITrackableEventHandler
    {
        #region PRIVATE_MEMBER_VARIABLES

        private TrackableBehaviour mTrackableBehaviour;

        #endregion // PRIVATE_MEMBER_VARIABLES
        #region EVENTS
        public delegate void TrackerFound(GameObject model);
        public delegate void TrackerLost();
        /// <summary>
        /// Static and shared by every target. OnFound carries the model that stands on the target,
        /// its first child, so the target's name is the model's parent's name.
        /// </summary>
        public static event TrackerFound OnFound;
        public static event TrackerLost OnLost;
        #endregion
        #region UNTIY_MONOBEHAVIOUR_METHODS

        void Start()
        {
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            if (mTrackableBehaviour)
            {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }
        }

        #endregion

        #region PUBLIC_METHODS
        public void OnTrackableStateChanged(
                                        TrackableBehaviour.Status previousStatus,
                                        TrackableBehaviour.Status newStatus)
        {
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
            if (OnFound != null && transform.childCount > 0)
                OnFound(transform.GetChild(0).gameObject);

            foreach (Renderer component in GetComponentsInChildren<Renderer>(true))
                component.enabled = true;
            foreach (Collider component in GetComponentsInChildren<Collider>(true))
                component.enabled = true;
        }

        private void OnTrackingLost()
        {
            if (OnLost != null)
                OnLost();

            foreach (Renderer component in GetComponentsInChildren<Renderer>(true))
                component.enabled = false;
            foreach (Collider component in GetComponentsInChildren<Collider>(true))
                component.enabled = false;
        }
        #endregion
    }
}
