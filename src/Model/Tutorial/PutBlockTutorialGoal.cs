/*
 * Tutorial step that completes when a put-block action for the target block type is sent. It
 * listens to the Sent event of the local action service. Destroy drops that service only after the
 * base teardown has unsubscribed.
 */
using System;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Model.Network.Protobuf.Elements;
using Planet.Service.Network;
using Planet.Service.Tutorial;
using protocol;

namespace Planet.Model.Tutorial
{
    public class PutBlockTutorialGoal : TutorialGoal
    {
        private ILocalProcessActionService _processActionService;
        private readonly IBlockSet _blockSet;

        public PutBlockTutorialGoal(IProcessActionService processActionService, IBlockSet blockSet, int blockId)
        {
            // The cast throws InvalidCastException if the given service does not implement
            // ILocalProcessActionService.
            _processActionService = (ILocalProcessActionService) processActionService;
            _blockSet = blockSet;
            BlockId = blockId;
        }

        public int BlockId { get; private set; }

        private void TutorialProcessActionServiceOnSent(ProtoAction protoAction)
        {
            if (protoAction.ProtoActionType == pMessage.Type.PUT_BLOCK_ACTION)
            {
                pPutBlockAction putAction = protoAction.Msg.put_block_action;
                // The block type is extracted as a byte from the TDL block data, so a BlockId
                // above 255 never matches.
                byte extractType = TDLBlockParser.ExtractType(putAction.block_tdl);
                if (extractType == BlockId)
                {
                    CompleteGoal();
                }
            }
        }

        public override string Description
        {
            get { return String.Format(LangResources.Tutorial.Put, _blockSet[BlockId].GetName()); }
        }

        public override void Activate()
        {
            _processActionService.Sent += TutorialProcessActionServiceOnSent;
        }

        public override TutorialGoalType Type
        {
            get { return TutorialGoalType.PutBlock; }
        }

        protected override void CompleteGoal(bool autoComplete = false)
        {
            base.CompleteGoal(autoComplete);

            _processActionService.Sent -= TutorialProcessActionServiceOnSent;
        }

        public override void Destroy()
        {
            // base.Destroy runs Unsubscribe, which calls CompleteGoal and detaches the Sent
            // handler; clearing the field first would make that detach throw
            // NullReferenceException.
            base.Destroy();
            _processActionService = null;
        }
    }
}
