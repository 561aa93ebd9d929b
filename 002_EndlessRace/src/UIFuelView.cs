/*
 * Drives the fuel gauge while the fuel system is enabled: a needle slides along local X with the
 * current volume, and a row of division objects lights up by eighths of the tank. Initialize shows
 * or hides the gauge to match Player.fuel.enabled and, while it is visible and not yet measured,
 * starts Wait, which sets enable; Update does nothing before that. Below
 * TurnOnEmptyArrowCoefficient of the tank the filled needle is swapped for the empty one, and
 * under one eighth the first division's highlight blinks.
 */
using UnityEngine;
using System.Collections;

public class UIFuelView : MonoBehaviour {

	public GameObject EmptyArrowEndPoint;
	public GameObject FilledArrow;
	public GameObject EmptyArrow;

	public float EmptyFuelFlickIntensity = 0.3f;
	public float TurnOnEmptyArrowCoefficient = 0.125f;

	public GameObject Fuel_div1_highlight;
	public GameObject[] Fuel_divs;

	private float arrowStep;
	private float switchEmptyArrowStep;
	private bool enable = false;
	private float timeToNextFlick;
	void Initialize()
	{
		// Deactivating the GameObject also stops its Update and coroutines; onActivate calls this
		// again, which restarts Wait if measuring never finished.
		gameObject.SetActive(Player.fuel.enabled);
		if(gameObject.activeSelf && !enable)
		StartCoroutine( Wait());
	}

	void Start () 
	{
		Player.fuel.onActivate += (active) =>
		{
			Initialize();
		};

		Initialize();
		timeToNextFlick = EmptyFuelFlickIntensity;
	}
	void Update ()
	{
		if(enable)
		{
			float tmpStep = EmptyArrowEndPoint.transform.localPosition.x + (arrowStep*Player.fuel.currentVolume);
			// Continuing the Wait example, volume 5 gives -100 + 4*5 = -80, which is not above the
			// switch point, so the empty needle shows at -80.
			if(tmpStep > switchEmptyArrowStep)
			{
				//	enable full arrow
				EmptyArrow.SetActive(false);
				FilledArrow.SetActive(true);
				FilledArrow.transform.localPosition = new Vector3(tmpStep, FilledArrow.transform.localPosition.y, FilledArrow.transform.localPosition.z);
		
			}
			else
			{
				//	enable empty arrow
				FilledArrow.SetActive(false);
				EmptyArrow.SetActive(true);
				EmptyArrow.transform.localPosition = new Vector3(tmpStep, EmptyArrow.transform.localPosition.y, EmptyArrow.transform.localPosition.z);
			}
			// normalizedVolume 0.3 falls under 0.375 and lights three divisions; exactly empty
			// lights none and hides the highlight.
			float tmpNvolume = Player.fuel.normalizedVolume;
			// Each eighth of the tank lights one more division.
			if(tmpNvolume <= 0)
			{
				EnableFuelDivs(0);

				//	make arrow flickering
				Fuel_div1_highlight.SetActive(false);
			}
			else if(tmpNvolume < 0.125f)
			{
				EnableFuelDivs(1);

				//	make arrow flickering
				timeToNextFlick -= Time.deltaTime;
				if(timeToNextFlick <=0)
				{
					// The highlight toggles every EmptyFuelFlickIntensity seconds, 0.3 by default;
					// timeToNextFlick keeps its value when the volume leaves this band.
					Fuel_div1_highlight.SetActive(!Fuel_div1_highlight.activeSelf);
					timeToNextFlick = EmptyFuelFlickIntensity;
				}
			}
			else if(tmpNvolume < 0.25f)
			{
				EnableFuelDivs(2);
			}
			else if(tmpNvolume < 0.375f)
			{
				EnableFuelDivs(3);
			}
			else if(tmpNvolume < 0.5f)
			{
				EnableFuelDivs(4);
			}
			else if(tmpNvolume < 0.625f)
			{
				EnableFuelDivs(5);
			}
			else if(tmpNvolume < 0.75f)
			{
				EnableFuelDivs(6);
			}
			else if(tmpNvolume < 0.875f)
			{
				EnableFuelDivs(7);
			}
			else
			{
				EnableFuelDivs(8);
			}
		}

	}
	/// <summary>
	/// Three end-of-frame waits pass before measuring. arrowStep is local X per unit of fuel from
	/// the end point to the filled needle's X at that moment: end point -100, needle 60 and
	/// maxVolume 40 give 160/40 = 4, and with coefficient 0.125 the switch point is -100 +
	/// 4*40*0.125 = -80.
	/// </summary>
	IEnumerator Wait()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		//	calculate max arrow step
		arrowStep = (Mathf.Abs(EmptyArrowEndPoint.transform.localPosition.x) + Mathf.Abs(FilledArrow.transform.localPosition.x)) / Player.fuel.maxVolume;

		//	calculate switch step (it's not the full tank's amount of fuel)
		switchEmptyArrowStep = EmptyArrowEndPoint.transform.localPosition.x + (arrowStep*Player.fuel.maxVolume * TurnOnEmptyArrowCoefficient);
		enable = true;
	}
	/// <summary>
	/// Activates the first index divisions and deactivates the rest, touching only those whose
	/// state differs; Fuel_divs needs at least 8 entries for index 8.
	/// </summary>
	void EnableFuelDivs(int index)
	{
		for(int i = index; i < Fuel_divs.Length; i++)
		{
			if(Fuel_divs[i].activeSelf)
				Fuel_divs[i].SetActive(false);
		}
		for(int i = 0; i < index; i ++)
		{
			if(!Fuel_divs[i].activeSelf)
				Fuel_divs[i].SetActive(true);
		}
	}

}
