/*
 * Drives the survival input handlers from recorded benchmark data instead of live touches. Once
 * the touch controller is registered, each Unity Update during replay pulls the current batch of
 * recorded events from the benchmark. DoAction reads an event type from the start of each buffer
 * and passes the rest of the buffer to the loader that Subscribe registered for that type. Each
 * loader uses _currentEventType to fetch its serializer by name, decodes the payload and calls the
 * matching On handler.
 */
using Planet.Service.Benchmark;
using Planet.Service.Singleplayer.ActionProcessor;
using Planet.Service.Tools;
using Planet.Service.UserInput.Benchmark;
using Planet.Model.Options;
using System;
using System.Collections.Generic;
using System.IO;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Service.UserInput
{
    public class UserInputServiceReplay : SurvivalUserInputService
    {
        private readonly IBenchmarkReplay _benchmark;

        private readonly IProcessFactory<IInputEventSerializer> _serializers;

        /// <summary>
        /// Maps each recorded event type to its loader; Subscribe fills it, and Dictionary.Add
        /// throws if Subscribe runs twice on the same instance.
        /// </summary>
        private readonly Dictionary<InputEventType, Action<BinaryReader>> _actions = new Dictionary<InputEventType, Action<BinaryReader>>();

        private readonly IUnityEventService _unityEventService;

        /// <summary>
        /// Set by DoAction just before a loader runs, because loaders look up their serializer by
        /// this type's name.
        /// </summary>
        private InputEventType _currentEventType;

        /// <summary>
        /// Gates DoAction: BenchmarkStart and RegisterTouchInputController turn it on, and
        /// BenchmarkFinish turns it off.
        /// </summary>
        private bool _isStart;

        public UserInputServiceReplay(IInputServiceFactory inputServiceFactory, IOptions options,
            IToolsService toolsService, IGenericFactory<ITouchInputController> touchInputControllerFactory,
            IProcessFactory<IInputEventSerializer> serializers, IBenchmark benchmark,
            IUnityEventService unityEventService) : base(inputServiceFactory, options,
            toolsService, touchInputControllerFactory)
        {
            _serializers = serializers;
            _unityEventService = unityEventService;

            // Direct cast, so a benchmark that does not implement IBenchmarkReplay throws
            // InvalidCastException here.
            _benchmark = (IBenchmarkReplay)benchmark;

            _benchmark.BenchmarkFinish += BenchmarkOnBenchmarkFinish;
            _benchmark.BenchmarkStart += BenchmarkOnBenchmarkStart;
        }

        private void BenchmarkOnBenchmarkFinish()
        {
            _isStart = false;
        }

        private void BenchmarkOnBenchmarkStart()
        {
            _isStart = true;
        }

        private void UnityEventServiceOnUpdate()
        {
            if (_isStart)
            {
                DoAction();
            }
        }

        /// <summary>
        /// Hooks replay into the per-frame update and starts it at once, without waiting for
        /// BenchmarkStart.
        /// </summary>
        public override void RegisterTouchInputController()
        {
            base.RegisterTouchInputController();
            _unityEventService.Update += UnityEventServiceOnUpdate;
            _isStart = true;
        }

        /// <summary>
        /// Detaches the benchmark handlers and adds the serializer factory to the releasable list
        /// returned by the base.
        /// </summary>
        public override IList<IReleasable> Release()
        {
            _benchmark.BenchmarkFinish -= BenchmarkOnBenchmarkFinish;
            _benchmark.BenchmarkStart -= BenchmarkOnBenchmarkStart;

            var result = base.Release();
            result.Add(_serializers);

            return result;
        }

        /// <summary>
        /// Only removes the Update handler; _isStart keeps its value.
        /// </summary>
        public override void UnregisterTouchInputController()
        {
            _unityEventService.Update -= UnityEventServiceOnUpdate;
        }

        protected void OnBuildLoad(BinaryReader reader)
        {
            var position = _serializers.GetProcessor<OnBuildInputEvent>(_currentEventType.ToString()).Deserialize(reader);
            OnBuild(position);
        }

        protected void OnDigLoad(BinaryReader reader)
        {
            // The same args instance, starting at zero for both values, goes to Deserialize and
            // then to OnDig.
            var args = new DigEventArgs(0f, 0f);
            var position = _serializers.GetProcessor<OnDigInputEvent>(_currentEventType.ToString()).Deserialize(reader, args);
            OnDig(position, args);
        }

        protected void OnDigStartLoad(BinaryReader reader)
        {
            var position = _serializers.GetProcessor<OnDigStartInputEvent>(_currentEventType.ToString()).Deserialize(reader);
            OnDigStart(position);
        }

        /// <summary>
        /// Reads no payload for this type: the type tag alone triggers OnDigStop, as it does
        /// OnReady below.
        /// </summary>
        protected void OnDigStopLoad(BinaryReader reader)
        {
            OnDigStop();
        }

        protected void OnFlyDownLoad(BinaryReader reader)
        {
            var isFlyMode = _serializers.GetProcessor<OnFlyDownInputEvent>(_currentEventType.ToString()).Deserialize(reader);
            OnFlyDown(isFlyMode);
        }

        protected void OnFlyModeSetLoad(BinaryReader reader)
        {
            var isFlyMode = _serializers.GetProcessor<OnFlyModeSetInputEvent>(_currentEventType.ToString()).Deserialize(reader);
            OnFlyModeSet(isFlyMode);
        }

        protected void OnFlyUpLoad(BinaryReader reader)
        {
            var isFlyMode = _serializers.GetProcessor<OnFlyUpInputEvent>(_currentEventType.ToString()).Deserialize(reader);
            OnFlyUp(isFlyMode);
        }

        protected void OnLookLoad(BinaryReader reader)
        {
            var rotation = _serializers.GetProcessor<OnLookInputEvent>(_currentEventType.ToString()).Deserialize(reader);
            OnLook(rotation);
        }

        protected void OnMoveLoad(BinaryReader reader)
        {
            var direction = _serializers.GetProcessor<OnMoveInputEvent>(_currentEventType.ToString()).Deserialize(reader);
            OnMove(direction);
        }

        protected void OnReadyLoad(BinaryReader reader)
        {
            OnReady();
        }

        protected void OnSelectLoad(BinaryReader reader)
        {
            // The serializer returns the position and reports the select state through the out
            // parameter.
            var state = false;
            var position = _serializers.GetProcessor<OnSelectInputEvent>(_currentEventType.ToString()).Deserialize(reader, out state);
            OnSelect(state, position);
        }

        protected void OnSneakModeLoad(BinaryReader reader)
        {
            var isSneakMode = _serializers.GetProcessor<OnSneakModeInputEvent>(_currentEventType.ToString()).Deserialize(reader);
            OnSneakModeSet(isSneakMode);
        }

        protected override void Subscribe()
        {
            _actions.Add(InputEventType.OnBuild, OnBuildLoad);
            _actions.Add(InputEventType.OnDig, OnDigLoad);
            _actions.Add(InputEventType.OnDigStart, OnDigStartLoad);
            _actions.Add(InputEventType.OnDigStop, OnDigStopLoad);
            _actions.Add(InputEventType.OnFlyDown, OnFlyDownLoad);
            _actions.Add(InputEventType.OnFlyUp, OnFlyUpLoad);
            _actions.Add(InputEventType.OnFlyModeSet, OnFlyModeSetLoad);
            _actions.Add(InputEventType.OnLook, OnLookLoad);
            _actions.Add(InputEventType.OnMove, OnMoveLoad);
            _actions.Add(InputEventType.OnReady, OnReadyLoad);
            _actions.Add(InputEventType.OnSelect, OnSelectLoad);
            _actions.Add(InputEventType.OnSneakMode, OnSneakModeLoad);

            OnRegistered();
        }

        /// <summary>
        /// A null batch means there is nothing to replay this frame. Each buffer gets its own
        /// stream and reader, disposed after its event, and a type with no registered loader makes
        /// the dictionary lookup throw KeyNotFoundException.
        /// </summary>
        private void DoAction()
        {
            var dataList = _benchmark.GetCurrentInputData();
            if (dataList != null)
            {
                foreach (var data in dataList)
                {
                    using (var memoryStream = new MemoryStream(data.Buffer))
                    {
                        using (var reader = new BinaryReader(memoryStream))
                        {
                            // The first four bytes of each buffer hold the event type as a 32-bit
                            // integer, and the loader continues reading from the same reader
                            // position.
                            _currentEventType = (InputEventType)reader.ReadInt32();
                            _actions[_currentEventType](reader);
                        }
                    }
                }
            }
        }
    }
}
