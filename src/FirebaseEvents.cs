/*
 * Sends app progress events to Firebase Analytics from a scene component reached through the
 * static Instance. Awake stores the first instance to wake and turns analytics collection on. Each
 * public method then logs a "custom_progress" event with one parameter, whose name identifies the
 * action and whose value is the card or command name where one applies. Every public call goes
 * through the private string overload of LogEvent, which forwards straight to
 * FirebaseAnalytics.LogEvent. Instance stays null until some FirebaseEvents has run Awake, so
 * callers in other Awake methods may see null.
 */
using System;
using Firebase.Analytics;
using UnityEngine;

public class FirebaseEvents : MonoBehaviour
{
   
    private static FirebaseEvents _instance;

    /// <summary>
    /// The setter body is empty, so Instance only changes through _instance inside Awake.
    /// </summary>
    public static FirebaseEvents Instance { get { return _instance; } private set { } }

    private void Awake() {
     
     // Only the first FirebaseEvents to wake becomes Instance; a later one is not destroyed and
     // still enables collection below.
     if(_instance == null) {
       _instance = this;
     }
     
     FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
    }

    /// <summary>
    /// All public methods share the event name custom_progress, so reports tell them apart only by
    /// parameter name, e.g. AddScanedCard("X") sends Card=X.
    /// </summary>
    public void AddScanedCard(string cardName){
      LogEvent("custom_progress", "Card", cardName);
    }

    public void ScanedARTotal() {
      LogEvent("custom_progress","ARTotal", string.Empty);
    }

    public void ScanedARIcon(string cardName) {
      LogEvent("custom_progress", "ARIcon", cardName);
    }

    public void StartAppGame() {
      LogEvent("custom_progress", "AppGame", string.Empty);
    }

    public void SpinCard() {
      LogEvent("custom_progress", "SpinCard", string.Empty);
    }

    public void IDScannedCard(string name) 
    {     
      LogEvent("custom_progress", "ID_of_scanned_card", name);
    }

    public void VoiceCommandsUsed(string name) {
      LogEvent("custom_progress", "Voice_commands_used", name);
    }
    
    private void LogEventWithBasicInfo(string interactionType, string category, string description)
    {
       FirebaseAnalytics.LogEvent(interactionType, new Parameter[]
        {   
            new Parameter("environment", Debug.isDebugBuild ? "dev" : "prod"),
            new Parameter("item_category", category),
            new Parameter("item_description", description),
            new Parameter("timestamp", DateTime.Now.ToString("yyyyMMddHHmmssffff")),       
            new Parameter("app_version", Application.version),
            new Parameter("platform", Application.platform.ToString()),
            new Parameter("device_model", SystemInfo.deviceModel),
            new Parameter("operating_system", SystemInfo.operatingSystem),
            new Parameter("screen_resolution", Screen.currentResolution.ToString())
        });
    }

    private void LogEvent(string interactionType, string parameterName, string parameterValue)
    {
        // Firebase records interactionType as the event name, with exactly one string parameter.
        FirebaseAnalytics.LogEvent(interactionType, parameterName, parameterValue);
    }

    private void LogEvent(string interactionType, string parameterName, int parameterValue)
    {
        FirebaseAnalytics.LogEvent(interactionType, parameterName, parameterValue);
    }

    private void LogEvent(string interactionType, string parameterName, float parameterValue)
    {
        FirebaseAnalytics.LogEvent(interactionType, parameterName, parameterValue);
    }
    private void LogEvent(string interactionType, Parameter[] parameters)
    {
        FirebaseAnalytics.LogEvent(interactionType, parameters);
    }

    private void SetUserProperty(string propertyName, string value)
    {
        FirebaseAnalytics.SetUserProperty(propertyName, value);
    }

    private void SetUserProperty(string propertyName, int value)
    {
        FirebaseAnalytics.SetUserProperty(propertyName, value.ToString());
    }

    private void SetUserProperty(string propertyName, float value)
    {
        FirebaseAnalytics.SetUserProperty(propertyName, value.ToString());
    }
}
