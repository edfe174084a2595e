/*
 * Holds a shared callback for when the login scene finishes loading.
 */
using System;

public class EventSystem : Singleton<EventSystem>
{
    public Action loginSceneLoadCompleteHandler;
}
