/*
 * Scrolls two background layers, the first and second child, whenever the tagged main camera's
 * CameraMove reports an X or Y distance above 0.1; each speed is that distance times its own
 * multiplier, so the public moveSpeed fields are overwritten every frame, and vertical motion uses
 * the negated direction.
 */
using UnityEngine;

public class BGAni : MonoBehaviour {
	Transform bgSlow;
	Transform bgFast;
	public float moveSpeed;
	public float moveSpeed2;
	public float moveSpeed3;
	public float moveSpeed4;

	float dis;
	public CameraMove mainCamera;
	Vector3 slowPt;
	Vector3 fastPt;
	Vector3 slowPTY;
	Vector3 fastPTY;

	public float mults;
	public float multf;
	public float multsY;
	public float multfY;

	void Awake () {
		bgSlow = transform.GetChild(0);
		bgFast = transform.GetChild(1);
		mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraMove>();
	}
	void Update () {
		if(mainCamera != null)
		{
			if(mainCamera.GetCameraDisX() > 0.1f)
			{
				BGMoveX();
			}
			if(mainCamera.GetCameraDisY() > 0.1f)
			{
				BGMoveY();
			}
		}
	}
	void BGMoveX()
	{
		// The direction is normalized before y is zeroed, so with direction (0.6, 0.8, 0),
		// distance 2 and mults 0.5 the speed is 1 and the slow layer moves 0.6 units per second.
		slowPt = mainCamera.GetCameraDir().normalized;
		slowPt.y = 0;
		moveSpeed = mainCamera.GetCameraDisX() / 1f * mults;
		bgSlow.position += slowPt * Time.deltaTime * moveSpeed;

		fastPt = mainCamera.GetCameraDir().normalized;
		fastPt.y = 0;
		moveSpeed2 = mainCamera.GetCameraDisX() / 1f * multf;
		bgFast.position += fastPt * Time.deltaTime * moveSpeed2;
	}
	void BGMoveY()
	{
		slowPTY = mainCamera.GetCameraDir().normalized;
		slowPTY *= -1;
		slowPTY.x = 0;
		moveSpeed3 = mainCamera.GetCameraDisY() / 1f * multsY;
		bgSlow.position += slowPTY * Time.deltaTime * moveSpeed3;

		fastPTY = mainCamera.GetCameraDir().normalized;
		fastPTY *= -1;
		fastPTY.x = 0;
		moveSpeed4 = mainCamera.GetCameraDisY() / 1f * multfY;
		bgFast.position += fastPTY * Time.deltaTime * moveSpeed4;
	}
}
