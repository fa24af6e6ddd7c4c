/*
 * Records user input for benchmark playback. Each protected On* hook of the input service is
 * overridden to serialize its arguments and store them in the benchmark record, then call the base
 * hook so the normal event still fires. Every call fetches a serializer from the process factory,
 * keyed by the name of the matching InputEventType member. Zoom and Registered are not overridden
 * here, so this class records neither of them.
 */
using Planet.Model.Options;
using Planet.Service.Benchmark;
using Planet.Service.Tools;
using Uniject;
using Uniject.Interface;
using UnityEngine;
using Planet.Service.Singleplayer.ActionProcessor;
using Planet.Service.UserInput.Benchmark;

namespace Planet.Service.UserInput
{
    public class UserInputServiceRecord : SurvivalUserInputService
    {
        private readonly IProcessFactory<IInputEventSerializer> _serializers;
        private readonly IBenchmarkRecord _benchmarkRecord;


        public UserInputServiceRecord(IInputServiceFactory inputServiceFactory, IOptions options,
            IToolsService toolsService, IGenericFactory<ITouchInputController> touchInputControllerFactory,
            IProcessFactory<IInputEventSerializer> serializers, IBenchmark benchmarkRecord) : base(inputServiceFactory, options, toolsService, touchInputControllerFactory)
        {
            _serializers = serializers;
            // The cast throws InvalidCastException unless the supplied benchmark is a record, so
            // this service can only be built with one.
            _benchmarkRecord = (IBenchmarkRecord)benchmarkRecord;
        }

        #region submodels methods

        /// <summary>
        /// Appends the serializer factory to the mutable list returned by the base. The cast throws
        /// if the factory does not implement IReleasable.
        /// </summary>
        public override System.Collections.Generic.IList<IReleasable> Release()
        {
            var list =  base.Release();
            list.Add((IReleasable)_serializers);

            return list;
        }

        #endregion

        #region event handlers

        protected override void OnBuild(Vector2 fingerPosition)
        {
            // The key is the enum member's name from ToString, here "OnBuild", so serializers have
            // to be registered under those exact names. Recording comes before the base call, so
            // the record is written before listeners act on the event.
            var serializedEvent = _serializers.GetProcessor<OnBuildInputEvent>(Benchmark.InputEventType.OnBuild.ToString()).Serialize(fingerPosition);

            _benchmarkRecord.RecordUserInputEvent(serializedEvent);

            base.OnBuild(fingerPosition);
        }

        protected override void OnDig(Vector2 fingerPosition, DigEventArgs eventArgs)
        {
            var serializedEvent = _serializers.GetProcessor<OnDigInputEvent>(Benchmark.InputEventType.OnDig.ToString()).Serialize(fingerPosition, eventArgs);

            _benchmarkRecord.RecordUserInputEvent(serializedEvent);

            base.OnDig(fingerPosition, eventArgs);
        }

        protected override void OnDigStart(Vector2 fingerPosition)
        {
            var serializedEvent = _serializers.GetProcessor<OnDigStartInputEvent>(Benchmark.InputEventType.OnDigStart.ToString()).Serialize(fingerPosition);

            _benchmarkRecord.RecordUserInputEvent(serializedEvent);

            base.OnDigStart(fingerPosition);
        }

        /// <summary>
        /// Serialize takes no arguments here because a dig stop carries no data.
        /// </summary>
        protected override void OnDigStop()
        {
           var serializedEvent = _serializers.GetProcessor<OnDigStopInputEvent>(Benchmark.InputEventType.OnDigStop.ToString()).Serialize();

            _benchmarkRecord.RecordUserInputEvent(serializedEvent);

            base.OnDigStop();
        }

        protected override void OnFlyDown(bool obj)
        {
            var serializedEvent = _serializers.GetProcessor<OnFlyDownInputEvent>(Benchmark.InputEventType.OnFlyDown.ToString()).Serialize(obj);

            _benchmarkRecord.RecordUserInputEvent(serializedEvent);

            base.OnFlyDown(obj);
        }

        protected override void OnFlyModeSet(bool isFlyMode)
        {
            var serializedEvent = _serializers.GetProcessor<OnFlyModeSetInputEvent>(Benchmark.InputEventType.OnFlyModeSet.ToString()).Serialize(isFlyMode);

            _benchmarkRecord.RecordUserInputEvent(serializedEvent);

            base.OnFlyModeSet(isFlyMode);
        }

        protected override void OnFlyUp(bool state)
        {
            var serializedEvent = _serializers.GetProcessor<OnFlyUpInputEvent>(Benchmark.InputEventType.OnFlyUp.ToString()).Serialize(state);

            _benchmarkRecord.RecordUserInputEvent(serializedEvent);

            base.OnFlyUp(state);
        }

        protected override void OnLook(Quaternion rotation)
        {
            var serializedEvent = _serializers.GetProcessor<OnLookInputEvent>(Benchmark.InputEventType.OnLook.ToString()).Serialize(rotation);

            _benchmarkRecord.RecordUserInputEvent(serializedEvent);

            base.OnLook(rotation);
        }

        /// <summary>
        /// One move can produce two records: this Move first, then any Select that the base OnMove
        /// re-sends through the overridden OnSelect below.
        /// </summary>
        protected override void OnMove(Vector2 position)
        {
            var serializedEvent = _serializers.GetProcessor<OnMoveInputEvent>(Benchmark.InputEventType.OnMove.ToString()).Serialize(position);

            _benchmarkRecord.RecordUserInputEvent(serializedEvent);

            base.OnMove(position);
        }

        protected override void OnReady()
        {
            var serializedEvent = _serializers.GetProcessor<OnReadyInputEvent>(Benchmark.InputEventType.OnReady.ToString()).Serialize();

            _benchmarkRecord.RecordUserInputEvent(serializedEvent);

            base.OnReady();
        }

        /// <summary>
        /// Base code that calls OnSelect directly also lands here, such as the drag handlers and
        /// leaving split mode, so those selections are recorded as well.
        /// </summary>
        protected override void OnSelect(bool state, Vector2 fingerPosition)
        {
            var serializedEvent = _serializers.GetProcessor<OnSelectInputEvent>(Benchmark.InputEventType.OnSelect.ToString()).Serialize(state, fingerPosition);

            _benchmarkRecord.RecordUserInputEvent(serializedEvent);

            base.OnSelect(state, fingerPosition);
        }

        protected override void OnSneakModeSet(bool isSneakMode)
        {
            var serializedEvent = _serializers.GetProcessor<OnSneakModeInputEvent >(Benchmark.InputEventType.OnSneakMode.ToString()).Serialize(isSneakMode);

            _benchmarkRecord.RecordUserInputEvent(serializedEvent);

            base.OnSneakModeSet(isSneakMode);
        }

        #endregion
    }
}
