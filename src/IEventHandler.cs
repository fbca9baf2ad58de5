/*
 * Drag callbacks that take Unity Vector3 points: a start point, then start and current points,
 * then start and end points.
 */
using UnityEngine;
public interface IEventHandler
{
	void OnDragStarted(Vector3 pt);
	void OnDragging(Vector3 from, Vector3 now);
	void DoDragEnded(Vector3 from, Vector3 to);
}
