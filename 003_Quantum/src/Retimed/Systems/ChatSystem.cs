/*
 * Turns a QuickChatCommand found in this frame's commands into an OnNewChatEntry event for its
 * sender.
 */
using System;
using System.Runtime.CompilerServices;
using Quantum.Retimed.Commands;
using Quantum.Retimed.Util;

namespace Quantum.Retimed.Systems {
	public class ChatSystem : SystemBase {
		public override void Update(Frame f) {
			if (CommandUtil.CheckForCommandOfType(f, out QuickChatCommand cmd, out int playerSender)) {
				f.Events.OnNewChatEntry(cmd.Type, (PlayerRef) playerSender);
			}
		}
	}
}
