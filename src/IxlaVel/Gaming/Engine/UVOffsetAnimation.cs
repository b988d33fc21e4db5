using System;
using System.Collections.Generic;
using UnityEngine;

namespace IxlaVel.Gaming.Engine
{
	/// <summary>
	/// Class for offset animation of mesh UV values
	/// </summary>
	public class UVOffsetAnimation : MonoBehaviour
	{

		/// <summary>
		/// Is the material going to be instantiated or change shared Instance
		/// </summary>
		public bool instantiateMaterial = true;
		/// <summary>
		/// The material reference.
		/// </summary>
		Material mat;
		/// <summary>
		/// The v offset.
		/// </summary>
		Vector3 vOffset;
		/// <summary>
		/// The type of the animation.
		/// </summary>
		public AnimationType AnimationType = AnimationType.Smooth;
		/// <summary>
		/// The offset of UV at Start
		/// </summary>
		public float Xoffset;
		public float Yoffset;
  		[Space(5)]
		/// <summary>
		/// Wheater to Start Animation from Bottam
		/// </summary>
		public bool IsStartFromBottam;
		[Space(10)]
		/// <summary>
		/// The smooth verticle UVS peed.
		/// </summary>
		public float SmoothVerticleUVSpeed;
		public float SmoothHorizontalUVSpeed;
		[Space(10)]
		/// <summary>
		/// The step animation speed.
		/// By the rate UV will be incremented
		/// </summary>
		public float UVStepPerSecond = 5;
		/// <summary>
		/// The verticle UV.
		/// </summary>
		public List<float> VerticleUV = new List<float>();
		/// <summary>
		/// The horizontal UV.
		/// </summary>
		public List<float> HorizontalUV = new List<float>();


		/// <summary>
		/// The index of the next verticle UV step
		/// </summary>
		int nextVUVStep;
		/// <summary>
		/// The index of the next horizontal UV step
		/// </summary>
		int nextHUVStep;
		/// <summary>
		/// The animation flicker.
		/// </summary>
		float animationFlicker;
  		[Space(10)]
		/// <summary>
		/// Texture fields to perfrom offset animation
		/// </summary>
		public string [] TextureToChange = {"_MainTex"};

		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start()
		{
			// Renderer.material gives this renderer its own copy, so only this object scrolls;
			// sharedMaterial changes every renderer that uses the same material.
			if(instantiateMaterial){
				mat = gameObject.GetComponent<Renderer>().material;
			}else{
				mat = gameObject.GetComponent<Renderer>().sharedMaterial;
			}

			vOffset.x = Xoffset;
			vOffset.y = Yoffset;
			if(IsStartFromBottam){
				// A speed equal to its absolute value and non-zero is positive. Positive speed
				// starts at -1 so the offset runs up through the whole [-1, 1] range, negative
				// speed starts at 1. Zero speed keeps the inspector offset.
				if(SmoothVerticleUVSpeed == Mathf.Abs(SmoothVerticleUVSpeed) && SmoothVerticleUVSpeed != 0)
				{
					vOffset.y = -1;
					// The field is overwritten too, because Update snaps back to Yoffset/Xoffset
					// when the range is left.
					Yoffset = -1;
				}else if(SmoothVerticleUVSpeed != Mathf.Abs(SmoothVerticleUVSpeed) && SmoothVerticleUVSpeed != 0)
				{
					vOffset.y = 1;
					Yoffset = 1;
				}

				if(SmoothHorizontalUVSpeed == Mathf.Abs(SmoothHorizontalUVSpeed) && SmoothHorizontalUVSpeed != 0)
				{
					vOffset.x = -1;
					Xoffset = -1;
				}else if(SmoothHorizontalUVSpeed != Mathf.Abs(SmoothHorizontalUVSpeed) && SmoothHorizontalUVSpeed != 0)
				{
					vOffset.x = 1;
					Xoffset = 1;
				}
			}

			for (int i = 0; i < TextureToChange.Length; i++) {
				mat.SetTextureOffset (TextureToChange[i],vOffset);
			}

				
		}

		/// <summary>
		/// Update this instance.
		/// </summary>
		void Update()
		{
			switch(AnimationType)
			{
			case AnimationType.Smooth:
				// The offset advances while inside [-1, 1] and jumps back to the start offset once
				// outside. Example: speed 0.5 from -1 reaches 1 after 4 seconds, then restarts at
				// -1.
				vOffset.x = Between(vOffset.x,-1,1)?vOffset.x + SmoothHorizontalUVSpeed * Time.deltaTime : Xoffset;
				vOffset.y = Between(vOffset.y,-1,1)?vOffset.y + SmoothVerticleUVSpeed * Time.deltaTime : Yoffset; 
					break;
			case AnimationType.Step:
				animationFlicker += Time.smoothDeltaTime;
				// A step fires when the time gathered reaches 1/UVStepPerSecond; the default 5
				// gives one step every 0.2 s. A rate of 0 gives an infinite interval, so no step
				// fires.
				if(1.0f/UVStepPerSecond <= animationFlicker){
					
					if(VerticleUV.Count > 0)
					{
						// Step values cycle through the list; once the offset reaches 1 it resets
						// to 0, not to Yoffset.
						vOffset.y = vOffset.y < 1? vOffset.y + VerticleUV[nextVUVStep] : 0; 
						nextVUVStep ++;
						if(nextVUVStep >= VerticleUV.Count){
							nextVUVStep = 0;
						}
					}
					if(HorizontalUV.Count > 0)
					{
						vOffset.x = vOffset.x < 1? vOffset.x + HorizontalUV[nextHUVStep] : 0; 
						nextHUVStep ++;
						if(nextHUVStep >= HorizontalUV.Count){
							nextHUVStep = 0;
						}
					}

					// Leftover time beyond the interval is dropped rather than carried over.
					animationFlicker = 0;
				}
					break;
			}

			for (int i = 0; i < TextureToChange.Length; i++) {
				mat.SetTextureOffset (TextureToChange[i],vOffset);
			}

		}

		/// <summary>
		/// Check the value is between the Range of min and max.
		/// </summary>
		public bool Between(float value,float min, float max)
		{
			bool returnValue = false;
			// Both ends are included, so a negative speed can start at 1.
			if (value >= min && value <= max) {
				returnValue = true;
			}
			return returnValue;
		}
	}
}
