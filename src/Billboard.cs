/*
 * Draws a quad that plays frames from a sprite-sheet material. Awake builds the quad mesh and
 * hides it. OnEnable schedules UpdateParticle at framesPerSecond; each call turns the quad toward
 * the main camera by billboardingMode, moves the frame index by playMode, and sets the texture
 * offset and scale for that cell. Linear or PingPong without loop deactivate the GameObject at the
 * end. In BillboardInAngle the quad's scale eases toward targetScale, which depends on the quad's
 * yaw after facing the camera.
 */
using UnityEngine;

public class Billboard : MonoBehaviour {
	
	//------------------------------------------------------------//
	//                          ENUMS                             //
	//------------------------------------------------------------//
	
	public enum BillboardingMode {
		Billboard,
		BillboardInAngle,
		Horizontal,
		Vertical,
		None
	}
 
	public enum PlayMode {
		Linear,
		PingPong,
		RandomSprite,
		NoAnimation
	}
	
	//------------------------------------------------------------//
	//                          VARS                              //
	//------------------------------------------------------------//
	
	
	public Material material;
	public Billboard.BillboardingMode billboardingMode;
	public Billboard.PlayMode playMode;
	public bool loop;
	public int rows;		
	public int columns;
	public int spriteCount;
	public int framesPerSecond;
	public bool randomRotation;
	public bool saveStateOnDisable;
	public Vector3 size = Vector3.one;
	
	
	// Private vars
	// -1 so the first tick steps to frame 0.
	private int index = -1;
	private bool isPing = true;
	private float randomZAngle;
	private Mesh mesh;
	private MeshRenderer meshRender;
	private Camera mainCamera;
	public float billboardAngle;
	
	public float targetScale;
	private float actualScale;
	private float smoothVel;

	private void Awake()
	{
		CreateParticle();
		// Kept hidden until UpdateParticle has set a valid frame, or until Start shows it for
		// NoAnimation.
		renderer.enabled = false;
	}
	
	private void OnEnable()
	{
		mainCamera = Camera.main;

		// With saveStateOnDisable, the frame and ping-pong direction survive a disable, so the
		// animation resumes where it stopped.
		if(!saveStateOnDisable) {
			index = -1;
			isPing = true;
		}

		// For example, 20 fps repeats every 0.05 s; the repeat is cancelled in OnDisable.
		InvokeRepeating("UpdateParticle", 0f, 1f / framesPerSecond);
	}
	
	private void OnDisable() {
		
		CancelInvoke("UpdateParticle");
	}


	private void Start () {
		// BillboardInAngle starts at zero scale and grows through UpdateSize; the other modes keep
		// their own scale.
		if(billboardingMode == BillboardingMode.BillboardInAngle) {
			transform.localScale = Vector3.zero;
		}
		
		if(randomRotation) {
			randomZAngle = Random.Range(-180f, 180f);
		}
		else {
			randomZAngle = 0f;
		}

		if(playMode == PlayMode.NoAnimation) {
			renderer.enabled = true;

		}
	}
	
	private void UpdateParticle() {

		// Nothing is oriented or animated while Manager has no gameLogic.
		if ( Manager.Instance.gameLogic != null ) {
			Camera_BillboardingMode();
	
			if(playMode != PlayMode.NoAnimation) {
				// Calcular nuevo indice
				
				if(playMode == PlayMode.Linear) {
					// With spriteCount 4 the frames shown are 0 to 3; the tick that reaches 4
					// either wraps to 0 or deactivates without drawing.
					if(++index == spriteCount) {
						if(loop) {
							index = 0;
						}
						else {
							gameObject.SetActive(false);
							return;
						}
					}
				}
	
				else if(playMode == PlayMode.PingPong) {
					// With spriteCount 4 the order is 0,1,2,3,2,1, then 0,1,2,... when looping;
					// without loop, reaching 0 deactivates instead of drawing it.
					if(isPing) {
						if(++index == spriteCount - 1) {
							isPing = false;
						}
					}
					else {
						if(--index == 0) {
							if(loop) {
								isPing = true;
							}
							else {
								gameObject.SetActive(false);
								return;
							}
						}
					}
				}
				
				else if (playMode == PlayMode.RandomSprite) {
					index = Random.Range(0, spriteCount);
				}
				
				// Calculamos el offset y el scale de la UV
				Vector2 scale = new Vector2( 1f / columns, 1f / rows);
				// Cells are read left to right, top row first. With 4 columns and 2 rows, index 5
				// gives column 1 and row 1 (integer division). That yields scale (0.25, 0.5) and
				// offset (0.25, 0).
				float column = Mathf.Floor(index % columns);
				float row = Mathf.Floor(index / columns);
				Vector2 offset = new Vector2( column * scale.x, 1f - scale.y - row * scale.y);
				
				// Seteamos el nuevo estado de la UV
				renderer.material.SetTextureOffset("_MainTex", offset);
				renderer.material.SetTextureScale("_MainTex", scale);
			
				renderer.enabled = true;
			}
		}
	}
	
	public void UpdateSize() {
		// Applies the current scale first, then damps actualScale toward targetScale using
		// deltaTime as the smoothing time, so each new value shows on the next call.
		transform.localScale = size * actualScale;
		
		actualScale = Mathf.SmoothDamp ( actualScale, targetScale, ref smoothVel, Time.deltaTime );
	}
	
	private void CreateParticle() {

		// Builds a unit square in the XY plane centred on the pivot, made of two triangles whose
		// UVs cover the whole texture until the scale and offset narrow it.
		mesh = gameObject.AddComponent<MeshFilter>().mesh;
		meshRender = gameObject.AddComponent<MeshRenderer>();

		// Create vertices for particles.
		mesh.vertices = new Vector3[] {
			new Vector3(-0.5f, -0.5f, 0f),
			new Vector3(-0.5f, 0.5f, 0f),
			new Vector3(0.5f, 0.5f, 0f),
			new Vector3(0.5f, -0.5f, 0f)
		};
		mesh.triangles = new int[] {
			0, 1, 2,
			2, 3, 0
		};
		mesh.uv = new Vector2[] {
			new Vector2(0f, 0f),
			new Vector2(0f, 1f),
			new Vector2(1f, 1f),
			new Vector2(1f, 0f)
		};
		meshRender.castShadows = false;
		meshRender.receiveShadows = false;
		mesh.RecalculateNormals();
		renderer.material = material;
	}
	
	private void Camera_BillboardingMode() {

		if ( mainCamera == null ) return;

		Vector3 dir = mainCamera.transform.position - transform.position;
		
		switch(billboardingMode) {
			
			case BillboardingMode.Billboard:
				transform.LookAt(mainCamera.transform.position);
				break;
				
			case BillboardingMode.BillboardInAngle:
				transform.LookAt(mainCamera.transform.position);
				Vector3 tempAngle = transform.localEulerAngles;
				float yAngle = tempAngle.y;
				// Example: with billboardAngle 30, a yaw of 350 or 20 sets targetScale to 1 and a
				// yaw of 90 sets it to 0.
				yAngle = (yAngle < 0) ? yAngle + 360 : yAngle;

				// While the lights are off, targetScale keeps its last value and the quad keeps
				// easing toward it.
				if ( Manager.Instance.gameLogic.lightsOn ) {
					if( ( 360 - billboardAngle <=  yAngle ) || ( yAngle <= billboardAngle )) {
						targetScale = 1;
						
					}
					else {
						targetScale = 0;
		
					}
				}
				
				UpdateSize();
				break;
				
			case BillboardingMode.Horizontal:
				// Keeping only dir.y makes the target the camera's x,z at the quad's own height,
				// so the quad turns about its vertical axis only.
				dir.x = dir.z = 0;
				transform.LookAt(mainCamera.transform.position - dir);
				break;
				
			case BillboardingMode.Vertical:
				// Keeping only dir.x makes the target share the quad's x, so it only tilts about
				// the x axis.
				dir.y = dir.z = 0;
				transform.LookAt(mainCamera.transform.position - dir);
				break;
		}
		
		// Roll is overwritten after every orientation, so the angle chosen in Start stays fixed;
		// in None mode only this roll is applied.
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, randomZAngle);
	}
	
}
