// Stand-in for Vuforia's camera runtime: it records its start and focus mode, keeps no licence key, and
// lets the host set what a target's status is, which reaches the target's registered handlers.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public class VuforiaRuntime
    {
        public static VuforiaRuntime Instance { get; } = new VuforiaRuntime();
        /// <summary>How often the camera runtime was started (the stand-in keeps it).</summary>
        public int Starts { get; private set; }
        public void InitVuforia() { Starts++; Debug.Log("Vuforia started"); }
    }

    public class CameraDevice
    {
        public enum FocusMode { FOCUS_MODE_TRIGGERAUTO, FOCUS_MODE_CONTINUOUSAUTO }
        public static CameraDevice Instance { get; } = new CameraDevice();
        public FocusMode Mode { get; private set; }
        public bool SetFocusMode(FocusMode mode) { Mode = mode; return true; }
    }

    public class VuforiaConfiguration
    {
        public class GenericVuforiaConfiguration { public string LicenseKey => ""; }
        public static VuforiaConfiguration Instance { get; } = new VuforiaConfiguration();
        public GenericVuforiaConfiguration Vuforia { get; } = new GenericVuforiaConfiguration();
    }

    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NO_POSE, LIMITED, DETECTED, TRACKED, EXTENDED_TRACKED }
        readonly List<ITrackableEventHandler> _handlers = new List<ITrackableEventHandler>();
        public Status CurrentStatus { get; private set; }

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler) { _handlers.Add(handler); }

        /// <summary>The camera: the target's status changes and each registered handler hears of it.</summary>
        public void SetStatus(Status status)
        {
            var previous = CurrentStatus;
            CurrentStatus = status;
            foreach (var handler in _handlers.ToArray()) handler.OnTrackableStateChanged(previous, status);
        }
    }
}
