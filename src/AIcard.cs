/*
 * Keeps this object on the 2D overlay camera at the screen spot just above a caster in the 3D
 * scene, then shrinks it and flies it along an arc into a stacked slot. Calling setPosition with a
 * caster starts slideToSide, which after about two seconds switches Update from following the
 * caster to moving along the arc. hide plays the animation in reverse, deactivates the object and
 * destroys it.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class AIcard : MonoBehaviour
{
	private Transform myTrans;
	private Vector3 startPos;
	private Vector3 endPos;
	private bool doMove;
	/// <summary>
	/// Arc progress from 0 to 1; Update adds three per second, so the flight lasts about a third of
	/// a second.
	/// </summary>
	private float tParam;
	public uiCardInfo cardUI;
	
	public GameObject equipIcon;
	
	private Camera mainCamera;
	private tk2dCamera orthCamera;
	
	private Transform casterTrans;
	private float trajectoryHeight = 35f;
	
	public virtual void Start()
	{
		myTrans = transform;
		mainCamera = Camera.main;
		orthCamera = GameObject.Find("tk2dCamera").GetComponent<tk2dCamera>();
	}
	
	public virtual void Update()
	{
		if(doMove)
		{
			if(tParam < 1)
			{
				tParam += Time.deltaTime * 3;
				
				var p = Vector3.Lerp(startPos, endPos, tParam);
				// The sine lifts the path most at its midpoint: at tParam 0.5 the object sits 35
				// units above the straight line, and at 0 and 1 it lies on it.
				p.y += trajectoryHeight * Mathf.Sin(Mathf.Clamp01(tParam) * Mathf.PI);
				myTrans.localPosition = p;
			}
		}
		else
		{
			// Projects a point 1.4 units above the caster through the main camera, then back out
			// through the 2D camera, so the object stays over the caster on screen.
			if(casterTrans) myTrans.position = NormalizedViewportToWorldPoint(orthCamera, WorldToNormalizedViewportPoint(mainCamera, casterTrans.position + new Vector3(0, 1.4f, 0)));
		}
	}
	
	public virtual void setPosition(Vector3 stayPosition)
	{
		startPos = stayPosition;
		endPos = stayPosition;
	}
	
	public virtual void setPosition(Vector3 startLoc, Transform cTrans)
	{
		casterTrans = cTrans;
		startPos = startLoc;
		// The shared randomLvl.aiCardCount gives each new object a slot 70 units lower than the
		// last: the first goes to y 0, the third to y -140.
		endPos = new Vector3(0, -70*randomLvl.aiCardCount, 0.3f);
		randomLvl.aiCardCount++;
		
		StartCoroutine( slideToSide() );
	}
	
	public virtual IEnumerator slideToSide()
	{
		yield return new WaitForSeconds(1.0f);
		
		var tweenP = new Hash();
		tweenP.Add("scale", new Vector3(0.25f, 0.25f, 0.25f));
		tweenP.Add("time", 0.25f);
		tweenP.Add("easeType", "easeInOutCubic");
		iTween.ScaleTo(gameObject, tweenP);	
		
		yield return new WaitForSeconds(1.0f);	
		
		iTween.ScaleTo(gameObject, new Vector3(0.1f, 0.1f, 0.1f), 0.5f);
		
		// The arc starts from wherever the object sits now, not from startLoc.
		startPos = myTrans.localPosition;		
		doMove = true;
	}
	
	public virtual IEnumerator hide()
	{
		var obj = gameObject;
		obj.animation["aiCard"].speed = -1;
		obj.animation["aiCard"].time = obj.animation["aiCard"].length;
		obj.animation.Play("aiCard");
		
		yield return new WaitForSeconds(0.25f);
		
		obj.SetActive(false);
		
		foreach(Transform child in obj.transform)
		{
			if(child.renderer)
			{
				child.renderer.enabled = false;
			}
		}
		
		yield return new WaitForSeconds(2);
		
		Destroy(obj);
	}
	
	public virtual Vector3 WorldToNormalizedViewportPoint(Camera camera, Vector3 point)
	{
		point = camera.WorldToViewportPoint(point);
		if (camera.isOrthoGraphic) {
			point.z = 2 * (point.z - camera.nearClipPlane) / (camera.farClipPlane - camera.nearClipPlane) - 1;
		} else {
			point.z = (camera.farClipPlane + camera.nearClipPlane) / (camera.farClipPlane - camera.nearClipPlane) + (1 / point.z) * (-2 * camera.farClipPlane * camera.nearClipPlane / (camera.farClipPlane - camera.nearClipPlane));
		}
		return point;
	}

	public virtual Vector3 NormalizedViewportToWorldPoint(tk2dCamera camera, Vector3 point)
	{
		// The incoming depth is replaced with a fixed 0.5 in front of the screen camera.
		point.z = 0.5f;
		return camera.ScreenCamera.ViewportToWorldPoint(point);
	}
}
