/*
 * Recolors the garage vehicle through three shader colors (_ColorR, _ColorG, _ColorB) on a set of
 * materials and matching particle start colors. A click on the object advances the stored color
 * index of the active vehicle and fades the materials to the new scheme. A CarSpawnEvent from
 * CarSwitcher applies the stored scheme of the newly shown vehicle without fading. Both paths read
 * the scheme through GetColorScheme and restart the single updateMaterials coroutine, so only one
 * material change runs at a time.
 */
using System.Collections;
using System.Linq;
using ScriptableObjects;
using UnityEngine;

namespace Garage
{
    public class GarageVehicleRecolor : MonoBehaviour
    {
        [SerializeField] private ParticleSystem[] particleSystems;
        [SerializeField] private CarSwitcher carSwitcher;
        [SerializeField] private Material[] vehicleMaterials;
        [SerializeField] private float colorChangeDuration = 0.4f;
        [SerializeField] private float colorChangeDelay;

        /// <summary>
        /// Running material coroutine, replaced through StopThenStartCoroutine.
        /// </summary>
        private IEnumerator updateMaterials;

        private void OnEnable()
        {
            carSwitcher.CarSpawnEvent += OnVehicleChanged;
        }
        
        void OnDisable()
        {
            carSwitcher.CarSpawnEvent -= OnVehicleChanged;
        }
        
        private void OnMouseUpAsButton()
        {
            var currentData = DataController.Instance.GameData.VehiclesData.FirstOrDefault(data => data.CarType == carSwitcher.carType);
            var props = DataController.Instance.GetCurrentCarProperties();
            int colorsCount = props.colors.Length;

            // The index wraps to the first scheme after the last, e.g. with 3 colors index 2
            // becomes 0.
            int newColor = (currentData.color + 1) % colorsCount;
            currentData.color = newColor;
            UpdateMaterialsAndParticles(props);
            // Only the first particle system is played on click.
            particleSystems[0].Play();
        }
        
        private void UpdateMaterialsAndParticles(CarProperties props)
        {
            var newColorScheme = GetColorScheme();

            UpdateParticles(newColorScheme);
            
            StopThenStartCoroutine(ref updateMaterials, UpdateMaterials(newColorScheme, colorChangeDelay, true));
        }

        void UpdateParticles(CarProperties.ColorScheme colorScheme)
        {
            Color[] afterburnerColors = new[] {colorScheme.colorR, colorScheme.colorG, colorScheme.colorB};
            // Particle systems take R, G, B in turn by index modulo 3, e.g. five systems get R, G,
            // B, R, G.
            for (int i = 0; i < particleSystems.Length; i++)
            {
                var main = particleSystems[i].main;
                var minMaxGradient = main.startColor;
                        
                var particleColor = afterburnerColors[i % afterburnerColors.Length];
                // MainModule and MinMaxGradient are structs, so the changed gradient must be
                // assigned back to startColor to take effect.
                minMaxGradient.color = particleColor;
                main.startColor = minMaxGradient;
            }
        }

        

        /// <summary>
        /// Looks up the color index stored for carSwitcher.carType and returns that entry from the
        /// current car's colors.
        /// </summary>
        private CarProperties.ColorScheme GetColorScheme()
        {
            var currentData =
                DataController.Instance.GameData.VehiclesData.FirstOrDefault(data => data.CarType == carSwitcher.carType);
            
            int index = currentData.color;
            var props = DataController.Instance.GetCurrentCarProperties();
            return props.colors[index];
        }

        private void OnVehicleChanged(CarProperties props)
        {
            var newColorScheme = GetColorScheme();

            UpdateParticles(newColorScheme);
            
            StopThenStartCoroutine(ref updateMaterials, UpdateMaterials(newColorScheme, colorChangeDelay, false));
        }
        
        /// <summary>
        /// Takes the field by ref so the stored handle is the one just started and the next call
        /// can stop it.
        /// </summary>
        private void StopThenStartCoroutine(ref IEnumerator oldCoroutine, IEnumerator newCoroutine)
        {
            if (oldCoroutine != null)
                StopCoroutine(oldCoroutine);

            oldCoroutine = newCoroutine;
            StartCoroutine(oldCoroutine);
        }

        private IEnumerator UpdateMaterials(CarProperties.ColorScheme colorScheme, float delay, bool animated)
        {
            yield return new WaitForSeconds(delay);
            if (animated)
            {
                float timeElapsed = 0;
                // The fade starts from the colors material 0 has now, so a click during a fade
                // continues from the half-blended colors.
                var prevColorScheme = new CarProperties.ColorScheme(vehicleMaterials[0].GetColor("_ColorR"),
                                                                    vehicleMaterials[0].GetColor("_ColorG"),
                                                                    vehicleMaterials[0].GetColor("_ColorB"));
                
                // lerpValue rises with frame time, e.g. duration 0.4 and 0.1 s frames give 0.25,
                // 0.5, 0.75, 1.0. Color.Lerp clamps any overshoot past 1.
                while (timeElapsed < colorChangeDuration)
                {     
                    timeElapsed += Time.deltaTime;
                    float lerpValue = timeElapsed/colorChangeDuration;
                    
                    ApplyColorsToMaterial(Color.Lerp(prevColorScheme.colorR, colorScheme.colorR, lerpValue),
                                          Color.Lerp(prevColorScheme.colorG, colorScheme.colorG, lerpValue),
                                          Color.Lerp(prevColorScheme.colorB, colorScheme.colorB, lerpValue));

                    yield return null;
                }
            }

            // Setting the target exactly ends the fade on the final colors, and is the only step
            // when not animated.
            ApplyColorsToMaterial(colorScheme.colorR, colorScheme.colorG, colorScheme.colorB);
        }

        private void ApplyColorsToMaterial(Color colorR, Color colorG, Color colorB)
        {  
            // Every material in the array gets the same three colors.
            for (int materialIndex = 0; materialIndex < vehicleMaterials.Length; materialIndex++)
            {
                vehicleMaterials[materialIndex].SetColor("_ColorR", colorR);
                vehicleMaterials[materialIndex].SetColor("_ColorG", colorG);
                vehicleMaterials[materialIndex].SetColor("_ColorB", colorB);
            }
        }
    }
}
