/*
 * Declares a SingletonMono subclass with only an empty constructor.
 */
using UnityEngine;

public class MediaPlayerManager : SingletonMono<MediaPlayerManager>
{
    public MediaPlayerManager()
    {
        
    }

    
}
