/*
 * Forwards settings updates to the IInitializableSetupProtocolSettings given at construction.
 * Update passes a whole protocol message to Initialize, and UpdateRoom passes room data on. Update
 * is virtual, so a subclass can alter the message first.
 */
using System.Collections.Generic;
using UnityEngine;
using protocol;
using Uniject.Interface;

namespace Planet.Model.Options
{
	public class SetupProtocolSettingsUpdater : ISetupProtocolSettingsUpdater, IReleasable
	{
		public SetupProtocolSettingsUpdater (IInitializableSetupProtocolSettings protocolSettings)
		{
			ProtocolSettings = protocolSettings;
		}

		public IInitializableSetupProtocolSettings ProtocolSettings { get; private set; }

		public IList<IReleasable> Release ()
		{
			return null;
		}

		public virtual void Update (pProtocolSettings protocolSettings)
		{
			ProtocolSettings.Initialize (protocolSettings);
		}

		public void UpdateRoom (pRoom room)
		{
			ProtocolSettings.UpdateRoom (room);
		}

		public override string ToString ()
		{
			return "Multiplayer protocol settings updater";
		}
	}
}
