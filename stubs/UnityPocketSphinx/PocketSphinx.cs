// Stand-in for the PocketSphinx speech plug-in: it raises OnInitializeSuccess on setup, listens between
// StartListening and StopRecognizer, and Hear is the microphone: a phrase heard while it listens is
// raised as OnResult, and lost while it does not.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EM_UnityPocketsphinx
{
    public event Action OnBeginningOfSpeech;
    public event Action OnEndOfSpeech;
    public event Action<string> OnError;
    public event Action<string> OnInitializeFailed;
    public event Action OnInitializeSuccess;
    public event Action<string> OnPartialResult;
    public event Action<string> OnPocketSphinxError;
    public event Action<string> OnResult;
    public event Action OnTimeout;

    internal void InitializeSuccess() => OnInitializeSuccess?.Invoke();
    internal void Result(string hypothesis) => OnResult?.Invoke(hypothesis);
}

namespace UnityPocketSphinx
{
    public interface IPocketSphinxEvents { }

    public class PocketSphinx : MonoBehaviour
    {
        static readonly List<PocketSphinx> _live = new List<PocketSphinx>();
        public EM_UnityPocketsphinx EventManager { get; } = new EM_UnityPocketsphinx();
        /// <summary>The search it listens for, or null while it does not listen.</summary>
        public string ListeningTo { get; private set; }

        void Awake() { _live.Add(this); }
        void OnDestroy() { _live.Remove(this); }

        public void SetAcousticModelPath(string path) { }
        public void SetDictionaryPath(string path) { }
        public void SetKeywordThreshold(float threshold) { }
        public void AddGrammarSearchPath(string searchName, string path) { }
        public void SetupRecognizer() => EventManager.InitializeSuccess();
        public void StartListening(string searchName, int timeout) { ListeningTo = searchName; }
        public void StopRecognizer() { ListeningTo = null; }
        public void DestroyRecognizer() { ListeningTo = null; }

        /// <summary>The microphone hears a phrase.</summary>
        public static void Hear(string phrase)
        {
            foreach (var recognizer in _live.ToArray())
                if (recognizer && recognizer.ListeningTo != null) recognizer.EventManager.Result(phrase);
        }
    }
}
