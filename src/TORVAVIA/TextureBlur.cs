/*
 * Camera image effect that blurs the rendered frame using a supplied texture. Each frame it writes
 * cocTexture into the source through the depth-of-field HDR shader. It then blurs either in one
 * full-size pass, or through two half-size temporaries and a final combining pass. CheckResources
 * builds the material when needed, and OnDisable destroys it so the next rendered frame rebuilds
 * it.
 */
using UnityStandardAssets.ImageEffects;
using UnityEngine;

namespace TORVAVIA
{
	[RequireComponent(typeof(Camera))]
	[ExecuteInEditMode()]
	public class TextureBlur : PostEffectsBase
	{
		#region Fields

		public BlurSampleCount blurSampleCount = BlurSampleCount.High;
		public bool highResolution;
		public Texture cocTexture;

		public Shader dofHdrShader;


		Material dofHdrMaterial;

		public float maxBlurSize = 2.0f;



		#endregion


		#region Unity lifecycle

		public override bool CheckResources()
		{
			CheckSupport(false);   //depth not required

			// Falls back to the shader found by name when none is assigned in the inspector.
			if (!dofHdrShader)
			{
				dofHdrShader = Shader.Find("Hidden/Dof/DepthOfFieldHdr");
			}

			dofHdrMaterial = CheckShaderAndCreateMaterial(dofHdrShader, dofHdrMaterial);

			if (!isSupported)
				ReportAutoDisable();

			return isSupported;
		}

		void OnDisable()
		{
			if (dofHdrMaterial)
				DestroyImmediate(dofHdrMaterial);

			dofHdrMaterial = null;
		}



		void WriteCoc(RenderTexture fromTo)
		{
			dofHdrMaterial.SetTexture("_FgOverlap", cocTexture);

			// The blit reads and writes the same texture, so it is first marked as expected to
			// keep its old content.
			fromTo.MarkRestoreExpected();
			Graphics.Blit(fromTo, fromTo, dofHdrMaterial, 13);
		}

		void OnRenderImage(RenderTexture source, RenderTexture destination)
		{
			// Without a supported material, the frame is copied through unchanged.
			if (!CheckResources())
			{
				Graphics.Blit(source, destination);
				return;
			}

			// Negative sizes clamp to zero.
			float blurWidth = Mathf.Max(maxBlurSize, 0.0f);

			source.filterMode = FilterMode.Bilinear;


			WriteCoc(source);

			int blurPass = blurSampleCount == BlurSampleCount.High || blurSampleCount == BlurSampleCount.Medium ? 17 : 11;

			if (highResolution)
			{
				// Full resolution doubles the width: a maxBlurSize of 2 gives offsets of 4.
				blurWidth *= 2.0f;

				dofHdrMaterial.SetVector("_Offsets", new Vector4(0.0f, blurWidth, 0.025f, blurWidth));
				Graphics.Blit(source, destination, dofHdrMaterial, blurPass);
			}
			else
			{
				// Half-size buffers, so a 1920×1080 source gives 960×540. Both are released at the
				// end of this branch.
				RenderTexture lowRez1 = RenderTexture.GetTemporary(source.width >> 1, source.height >> 1, 0, source.format);
				RenderTexture lowRez2 = RenderTexture.GetTemporary(source.width >> 1, source.height >> 1, 0, source.format);

				dofHdrMaterial.SetVector("_Offsets", new Vector4(0.0f, blurWidth, 0.1f, blurWidth));

				Graphics.Blit(source, lowRez1, dofHdrMaterial, 6);	// maxpass
				Graphics.Blit(lowRez1, lowRez2, dofHdrMaterial, blurPass);	// blur0
				dofHdrMaterial.SetTexture("_LowRez", lowRez2);
				dofHdrMaterial.SetTexture("_FgOverlap", null);

				// Scales every offset component by source width over the low-resolution width,
				// which is 2 for an even width. A blurWidth of 2 therefore becomes 4.
				dofHdrMaterial.SetVector("_Offsets", Vector4.one * ((1.0f * source.width) / (1.0f * lowRez2.width)) * blurWidth);
				Graphics.Blit(source, destination, dofHdrMaterial, blurSampleCount != BlurSampleCount.High ? 12 : 18);

				RenderTexture.ReleaseTemporary(lowRez1);
				RenderTexture.ReleaseTemporary(lowRez2);
			}
		}

		#endregion


		#region Types

		public enum BlurSampleCount
		{
			Low = 0,
			Medium = 1,
			High = 2,
		}

		#endregion
	}
}
