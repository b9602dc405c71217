/*
 * Chooses which camera behaviours on the same object are active for an actor. init, run from
 * Start, caches the seven sibling components, and Switch depends on them. Switch optionally
 * records a pose, disables all the behaviours and enables the one for the requested CamType, or
 * orbit plus collision prevention when the actor is null. target exposes the current actor's
 * GameObject, which the other camera scripts read.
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
				// Masterscript for controlling the camera
				public class CamControl : MonoBehaviour
				{
					public GameObject target {
						get {
							return actor != null ? actor.gameObject : null;
						}
					}
					/// <summary>
					/// Switch stores these from optionalPosition, but this class never reads them.
					/// </summary>
					public Vector3 camPosition;
					public Quaternion camRotation;
					public ActorVO actor;		

					private OrbitalCam thirdPersonCam;
					private FirstPersonCam firstPersonCam;
					private CollisionPrevention collisionPrevention;
					private FaceCam faceCam;
					private FollowCam followCam;
					private SimpleCam simpleCam;
					private StationaryCam stationaryCam;
					
					void Start ()
					{
						init();
					}
					public void init(){
						thirdPersonCam = GetComponent<OrbitalCam>();
						firstPersonCam = GetComponent<FirstPersonCam>();
						collisionPrevention = GetComponent<CollisionPrevention>();
						faceCam = GetComponent<FaceCam>();
						followCam = GetComponent<FollowCam>();
						simpleCam = GetComponent<SimpleCam>();
						stationaryCam = GetComponent<StationaryCam>();
					}
					
				
					public void Switch (ActorVO newActor, Transform optionalPosition = null, CamType type = CamType.DEFAULT)
					{
						if(optionalPosition != null)
						{
							camPosition = optionalPosition.position;
							camRotation = optionalPosition.rotation;
						}
						
						if(newActor != null)
						{
							// disable all the cams, then enable the one we want)
							collisionPrevention.enabled = false;
							thirdPersonCam.enabled = false;
							faceCam.enabled = false;
							followCam.enabled = false;
							firstPersonCam.enabled = false;
							simpleCam.enabled = false;
							stationaryCam.enabled = false;

							actor = newActor;	
							
							GameObject gameObject = actor.gameObject;
	
					
							// Only DEFAULT turns collision prevention back on. A CamType without a
							// case here leaves all seven off.
							switch(type) 
							{
								case CamType.FACE:
								    faceCam.enabled = true;

									CapsuleCollider capsuleChar = gameObject.GetComponent<CapsuleCollider>() as CapsuleCollider;
									float lookHeight = 1.63f;
									if(capsuleChar != null){
										// Scaled capsule height times 0.8: scale 1 and height 2
										// give 1.6. Without a capsule, 1.63 is used.
										lookHeight = gameObject.transform.localScale.y * capsuleChar.height * 0.8f;
									}
																		
									// The height becomes FaceCam's look offset from the character.
									faceCam.LookAt(gameObject, new Vector3(0, lookHeight, 0));
									break;
								case CamType.OBJECT:
									firstPersonCam.enabled = true;
									break;
								case CamType.FOLLOW:
									followCam.enabled = true;
									break;
								case CamType.SIMPLE:
									simpleCam.enabled = true;
									break;
								case CamType.STATIONARY:
									stationaryCam.enabled = true;
									break;	
								case CamType.DEFAULT:									
									collisionPrevention.enabled = true;
									thirdPersonCam.enabled = true;							
									break;
							} // end switch
						}
						else
						{
								// Enable the orbit and CollisionPrevention and disable the others
								collisionPrevention.enabled = true;
								// A null actor keeps the previous actor, so target still points at
								// it.
								thirdPersonCam.enabled = true;
								faceCam.enabled = false;
								firstPersonCam.enabled = false;
								followCam.enabled = false;
								simpleCam.enabled = false;
								stationaryCam.enabled = false;
						}
					}
					
					public void SetFaceCamPosition(Vector2 center){
						// FaceCam reads this in its rotation step to shift the face on screen;
						// init must have cached faceCam first.
						faceCam.faceScreenPosition = center;
					}
				}
			}
		}
	}
}
