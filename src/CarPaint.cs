/*
 * Paints a race car's body materials with vinyl textures and a colour, and shows a two-digit race
 * number. It handles both the LOD0/LOD1 model layout under "Renderer" and a single body layout.
 * Awake preloads the rival paint textures that SetColor applies to black cars.
 */
using UnityEngine;

[System.Serializable]
public class CarPaint : MonoBehaviour {
    public GameObject raceNumerO;
    public GameObject raceNumerT;
	Texture vinylTex;
	Texture vinylTexInt;

	// Use this for initialization
	void Awake () {
		// Takes the second underscore-separated part of the first vinyl's name, e.g. "x_B" loads
		// "RaceCarB/Materials/Racecar_B_Paint_rival". The name must contain an underscore.
		string variant = GameMode.Instance.vinyls[0].name.Split('_')[1];
		vinylTex = Resources.Load<Texture>("RaceCar"+variant+"/Materials/Racecar_" + variant + "_Paint_rival");
		
		vinylTexInt = Resources.Load<Texture>("RaceCar"+variant+"/Materials/Racecar_" + variant + "_Paint_rival_Alpha");

        if (raceNumerO == null || raceNumerT == null)
        {
            // Looked up by path only when not assigned in the inspector.
            raceNumerO = transform.FindChild("Renderer/LOD0/Racecar_A/raceNumerO").gameObject;
            raceNumerT = transform.FindChild("Renderer/LOD0/Racecar_A/raceNumerT").gameObject;
        }
    }
	
	public void SetVinyl(int vinyl) {
        if (gameObject.transform.FindChild("Renderer") != null)
        {
            // Both detail levels get the same vinyl, so the look does not change when the LOD
            // switches.
            for (int i = 0; i < 2; i++)
            {
                var body = gameObject.transform.FindChild("Renderer/LOD" + i + "/Racecar_A/Body_Complete").GetComponent<MeshRenderer>();
                body.material.SetTexture("_VinylTex", GameMode.Instance.vinyls[vinyl]);
                body.material.SetTexture("_VinylTexInt", GameMode.Instance.vinyls_alpha[vinyl]);
            }
        }else
        {
            var body = gameObject.transform.FindChild("Racecar_A/Body_Complete").GetComponent<MeshRenderer>();
            body.material.SetTexture("_VinylTex", GameMode.Instance.vinyls[vinyl]);
            body.material.SetTexture("_VinylTexInt", GameMode.Instance.vinyls_alpha[vinyl]);
        }
    }

    public void RemoveRaceNumber()
    {
        raceNumerO.SetActive(false);
        raceNumerT.SetActive(false);
    }

    public void SetRaceNumber(int number)
    {
        // Ones digit goes to O and tens digit to T, e.g. 47 sets 7 and 4; the tens index stays one
        // digit only below 100.
        raceNumerO.GetComponent<MeshRenderer>().material = RaceNumbers.Instance.racenumbers[(number % 10)];
        raceNumerT.GetComponent<MeshRenderer>().material = RaceNumbers.Instance.racenumbers[(number / 10)];
    }
	
	public void SetColor(Color color, bool blackCar) {
        var renderer = transform.FindChild("Renderer");
        if (renderer != null)
        {
            for (int i = 0; i < 2; i++)
            {
                var car = renderer.FindChild("LOD" + i).FindChild("Racecar_A/Body_Complete").GetComponent<MeshRenderer>();
                // Black cars swap in the rival paint textures loaded in Awake before the colour is
                // applied.
                if (blackCar){
                    car.material.SetTexture("_VinylTex", vinylTex);
                    car.material.SetTexture("_VinylTexInt", vinylTexInt);
                }
                car.material.SetColor("_Color", color);
            }
        }else
        {
            var car = transform.FindChild("Racecar_A/Body_Complete").GetComponent<MeshRenderer>();
            car.material.SetColor("_Color", color);
        }
    }
}
