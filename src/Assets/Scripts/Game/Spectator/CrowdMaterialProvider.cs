/*
 * Builds weighted male and female material lists for the crowd from materials on tagged scene
 * objects. Each extra entry is a copy of the base material with its texture shifted horizontally,
 * which gives several crowd colors from one texture.
 */
using UnityEngine;
using GameFramework;

namespace Game
{

    public class CrowdMaterialProvider
	{
		WeightedList<Material>[] _materials;

		public CrowdMaterialProvider(CrowdConstants constants)
		{
			// Two lists are indexed by the gender's int value.
			_materials = new WeightedList<Material>[2];

			GameObject materialObj = GameObject.FindGameObjectWithTag("CrowdMaleMaterial");
			CreateMaterials(Gender.Male, materialObj, constants);

			materialObj = GameObject.FindGameObjectWithTag("CrowdFemaleMaterial");
			CreateMaterials(Gender.Female, materialObj, constants);
		}

		public Material PickRandomMaterial(Gender gender)
		{
            return _materials[(int)gender].PickRandom();
		}

		void CreateMaterials(Gender gender, GameObject materialObj, CrowdConstants constants)
		{
			var weightedMaterials = new WeightedList<Material>();
			_materials[(int)gender] = weightedMaterials;

			// A missing tagged object or MaterialRef leaves that gender's list empty.
			if (materialObj != null)
			{
				MaterialRef materialRef = materialObj.GetComponent<MaterialRef>();
				if (materialRef != null)
				{
					// Use same material but override textureOffset to get different crowd colors
					weightedMaterials.Add(materialRef.Material, constants.OtherColorWeight);

					int divisionCount = constants.MaterialDivision;
					if (gender == Gender.Female)
					{
						divisionCount = 4;
					}

					// Example with divisionCount 4: the base material keeps offset 0, and the
					// copies get 0.25, 0.5 and 0.75; copies below LocalColorStartIndex take
					// OtherColorWeight and the rest take LocalColorWeight. Female always uses 4
					// divisions.
					for (int i = 1; i < divisionCount; ++i)
					{
						// Tweak weight as game team should have more spectators wearing local colors
						float weight = i < constants.LocalColorStartIndex ? constants.OtherColorWeight : constants.LocalColorWeight;

						float xOffset = (float)i / divisionCount;
						Material material = new Material(materialRef.Material);
						material.mainTextureOffset = new Vector2(xOffset, 0);

						weightedMaterials.Add(material, weight);
					}
				}
			}
		}
	}
}
