/*
 * Samples frames per second once a second while recording is on, and keeps every sample in a list
 * until Reset. The constructor hooks Update to the injected Update event. StartRecord and
 * StopRecord only flip the flag that Update checks, so samples build up across several recordings
 * unless Reset is called. When the configured interval is nonzero, the mean of the latest samples
 * is logged each time that many new samples have been added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Planet.Service.Options;
using Planet.Tools;
using Uniject.Impl;
using UnityEngine;

public class AverageFPS : IAverageFPS
{
    #region private

    private readonly LinkedList<float> _allFps = new LinkedList<float>();

    private readonly IOptionsService _optionsService;

    private float _accum;
    private int _frames;

    private int _framesAdded;

    private float _lastTime;

    private bool _needRecord;

    #endregion

    #region interface

    public AverageFPS(IUnityEventService unityEventService, IOptionsService optionsService)
    {
        _optionsService = optionsService;
        unityEventService.Update += Update;
    }

    public void Reset()
    {
        _allFps.Clear();
        _needRecord = false;
    }

    /// <summary>
    /// With no samples both the sum and the count are zero, so the float division gives NaN.
    /// </summary>
    public float GetAverageFPS()
    {
        float totalSum = _allFps.Sum();
        return totalSum / _allFps.Count;
    }

    public void Show()
    {
        SLogger.Log(SLogger.LogComponents.Options, () => "Frames: " + _allFps.Count);
        SLogger.Log(SLogger.LogComponents.Options, () => "Average FPS: " + GetAverageFPS());
    }

    public void StartRecord()
    {
        _needRecord = true;
        _framesAdded = 0;
        _lastTime = Time.time;
    }

    public void StopRecord()
    {
        _needRecord = false;
    }

    #endregion

    #region private methods

    protected void Update()
    {
        if (_needRecord)
        {
            // Each frame adds timeScale / deltaTime, an instantaneous rate; a zero deltaTime adds
            // nothing but still counts as a frame. E.g. 60 frames at deltaTime 1/60 and timeScale
            // 1 sum to 3600, giving a sample of 60.
            _accum += Time.deltaTime > 0f ? Time.timeScale / Time.deltaTime : 0f;

            ++_frames;

            if (Time.time - _lastTime >= 1.0f)
            {
                _allFps.AddLast(_accum / _frames);
                _lastTime = Time.time;

                _accum = 0.0f;
                _frames = 0;
                ++_framesAdded;
            }

            int averageFpsInterval = _optionsService.Options.AverageFPSInterval;
            // E.g. with an interval of 5 and samples 60, 58, 62, 60, 60, the walk back from the
            // tail sums 300 and logs 60, then the counter restarts for the next group.
            if (averageFpsInterval != 0 && _framesAdded == averageFpsInterval)
            {
                float all = 0;

                LinkedListNode<float> currentNode = _allFps.Last;
                for (int i = 0; i < averageFpsInterval; ++i)
                {
                    all += currentNode.Value;
                    currentNode = currentNode.Previous;
                }

                SLogger.Log(SLogger.LogComponents.Options,
                    () =>
                        $"Current interval({_allFps.Count - _optionsService.Options.AverageFPSInterval} - {_allFps.Count})");
                SLogger.Log(SLogger.LogComponents.Options, () => "Average FPS: " + all / _optionsService.Options.AverageFPSInterval);
                _framesAdded = 0;
            }
        }
    }

    #endregion
}
