/*
 * Pulls the camera toward its target when colliders block the view. Each LateUpdate casts rays
 * from 1.6 above the target through nine near-clip-plane points, out to the current camera
 * distance. The rays skip actor and Ignore Raycast layers, triggers and Player-tagged colliders.
 * The nearest hit becomes the new distance along the same direction. The target is read once in
 * Start, so later actor changes in CamControl do not reach it.
 */
using UnityEngine;

namespace VIEW
{
	namespace RENRODEX
	{
		namespace Jug
		{
			namespace Adv
			{
				public class CollisionPrevention : MonoBehaviour
				{	
					GameObject target;
					
					int actorLayerMask;					
					
					Camera cam;

					void Start ()
					{
						cam = GetComponentInChildren<Camera>();
						CamControl cameraControl = GetComponent<CamControl>();
						target = cameraControl.target;
						actorLayerMask = Layers.Instance.Actor_mask | 1 << LayerMask.NameToLayer("Ignore Raycast");
					}


					void LateUpdate() {
						Camera cam = this.cam;
						Vector3 camtargetPos = target.transform.position + new Vector3(0, 1.6f, 0);
						float currentDistance = Vector3.Distance(camtargetPos, transform.position );
						int xAxisPosCCount = 3;
						int yAxisPosCCount = 3;
						Vector3[] points = new Vector3[xAxisPosCCount*yAxisPosCCount];
						for (int i=0;i<xAxisPosCCount;i++){
							// Fractions 0, 0.5 and 1 on each axis give the nine viewport points:
							// corners, edge midpoints and centre.
							float xPos = i / (xAxisPosCCount-1f);
							for (int j=0;j<yAxisPosCCount;j++){
								float yPos = j / (yAxisPosCCount-1f);
								Vector3 tmpPoint = cam.ViewportToWorldPoint( new Vector3((float)xPos,(float)yPos,cam.nearClipPlane ));
								points[i*yAxisPosCCount+j] = tmpPoint;
							}
						}
						float newDistance = currentDistance;
						for (int i=0;i<points.Length;i++){
							Vector3 basePos = camtargetPos;
							Vector3 dir = points[i] - basePos;
							float tmpDistance =FindDistance(basePos,dir,currentDistance);
							if(tmpDistance < newDistance)
							{
								newDistance  = tmpDistance; 
							}
						}
						// This only pulls the camera in; when the view clears, this code does not
						// push it back out.
						if(newDistance < currentDistance)
						{
							PlaceCamera(camtargetPos,newDistance);
						}
					}
					
					private void PlaceCamera(Vector3 targetPos, float distance)
					{
						// Keeps the direction from the target to the camera and sets only its
						// length.
						Vector3 tmpNormPos = Vector3.Normalize(transform.position - targetPos);
						this.transform.position = targetPos + tmpNormPos*distance;
					}
					float FindDistance(Vector3 basePoint, Vector3 direction , float maxDistance)
					{
						RaycastHit[] objectsHit;
						int mask =  ~0 & ~actorLayerMask;						
						objectsHit = Physics.RaycastAll(basePoint,direction,maxDistance,mask);
						Debug.DrawRay(basePoint,direction, Color.red,0.3f);	
						// Defaults to maxDistance when no hit counts, so a clear ray leaves the
						// distance unchanged.
						float minDistance = maxDistance;
						for(int i=0;i<objectsHit.Length;i++)
						{
							RaycastHit tmpHit = objectsHit[i];	
							//trigger are ignored, and the player too
							if(!objectsHit[i].collider.isTrigger && tmpHit.distance < minDistance && objectsHit[i].collider.tag != CommonTags.Player)
							{
								minDistance = tmpHit.distance;
							}
						}
						return minDistance;
					}
				}
			}
		}
	}
}
