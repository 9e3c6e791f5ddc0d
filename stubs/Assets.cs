// Stand-ins for the outside assets that the scripts call: the first-person controller and the
// image effects of Unity's standard assets, the post-processing stack, the orbit camera and the
// ragdoll helper. Only the members that the scripts call, written from those calls. Not the
// assets' code.
using System;
using System.Collections;
using System.Globalization;
using System.Xml;
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
	public class FirstPersonController : MonoBehaviour
	{
		public float sensitivity = 2;
		public bool drunk;

		// The mouse look takes the Sensitivity of Data/Config.xml.
		public void UpdateMouseLook()
		{
			var config = new XmlDocument();
			config.Load("Data/Config.xml");
			sensitivity = float.Parse(config.SelectSingleNode("Config/Sensitivity").InnerText, CultureInfo.InvariantCulture);
		}

		public void StartDrunk() => StartCoroutine(Drunk());

		// The view sways for some seconds, then is level again and the effects go off.
		IEnumerator Drunk()
		{
			drunk = true;
			Transform view = GameObject.FindGameObjectWithTag("MainCamera").transform;
			for (float t = 0; t < 10; t += Time.deltaTime)
			{
				view.localRotation = Quaternion.Euler(0, 0, Mathf.Sin(t * 2) * 10);
				yield return null;
			}
			view.localRotation = Quaternion.identity;
			view.GetComponent<ImageEffects.MotionBlur>().enabled = false;
			view.GetComponent<ImageEffects.VignetteAndChromaticAberration>().enabled = false;
			drunk = false;
		}
	}
}

namespace UnityStandardAssets.ImageEffects
{
	public class Blur : MonoBehaviour { }
	public class MotionBlur : MonoBehaviour { }
	public class VignetteAndChromaticAberration : MonoBehaviour { }
}

namespace UnityStandardAssets.CinematicEffects
{
	public class AntiAliasing : MonoBehaviour { }
}

namespace UnityEngine.PostProcessing
{
	public class PostProcessingBehaviour : MonoBehaviour
	{
		public PostProcessingProfile profile = new PostProcessingProfile();
	}

	public class PostProcessingModel
	{
		public bool enabled;
	}

	public class PostProcessingProfile
	{
		public PostProcessingModel motionBlur = new PostProcessingModel(), bloom = new PostProcessingModel(),
			chromaticAberration = new PostProcessingModel(), dithering = new PostProcessingModel();

		public override string ToString() =>
			$"motionBlur {motionBlur.enabled}, bloom {bloom.enabled}, chromaticAberration {chromaticAberration.enabled}, dithering {dithering.enabled}";
	}

	public static class GraphicsUtils
	{
		public static void Destroy(Object obj) => Object.Destroy(obj);
	}
}

public class UltimateOrbitCamera : MonoBehaviour { }

// Ragdolled, the Animator is off and the body goes limp; back up, the bones return to their pose
// and, once the body has got up, ToLive is sent, as the end of a get-up animation does.
public class RagdollHelper : MonoBehaviour
{
	[NonSerialized] bool down;
	[NonSerialized] Rigidbody[] bones;
	[NonSerialized] Vector3[] pose;

	public bool ragdolled
	{
		get => down;
		set
		{
			if (value == down) return;
			down = value;
			GetComponent<Animator>().enabled = !value;
			if (value)
			{
				bones = GetComponentsInChildren<Rigidbody>();
				pose = Array.ConvertAll(bones, b => b.transform.localPosition);
			}
			else StartCoroutine(GetUp());
		}
	}

	IEnumerator GetUp()
	{
		for (int i = 0; i < bones.Length; i++)
		{
			bones[i].transform.localPosition = pose[i];
			bones[i].velocity = Vector3.zero;
		}
		yield return new WaitForSeconds(1);
		gameObject.SendMessage("ToLive");
	}
}
