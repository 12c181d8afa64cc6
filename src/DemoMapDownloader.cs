/*
 * Singleton that exposes only a running flag; no behaviour is defined here.
 */
using UnityEngine;
using Cyvilin.General;

public class DemoMapDownloader : Singleton<DemoMapDownloader>
{
    public bool isRunning;
}
