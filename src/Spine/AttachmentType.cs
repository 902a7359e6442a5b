/*
 * Spine attachment kinds, from Region at 0 through Path at 4.
 */
namespace Spine {
	public enum AttachmentType {
		Region, Boundingbox, Mesh, Linkedmesh, Path
	}
}
