/*
 * Declares an updatable constraint that also exposes an integer Order.
 */
using UnityEngine;
using Attachment = Spine.Attachment;
using VertexAttachment = Spine.VertexAttachment;

namespace Spine {
	public interface IConstraint: IUpdatable {
		int Order { get; }
	}
}
