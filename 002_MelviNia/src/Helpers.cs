using System.Collections;
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using MelviNia.GameSimulation;
using MelviNia.Maths;
using MelviNia.Physics;

public class Helpers
{	
	public enum NotificationType {
		EnergyBarFull,
		RedeemPrice,
		Count
	}
	public static GenderType RandomGender{
		get { return UnityEngine.Random.Range(0, 2) == 0 ? GenderType.Female : GenderType.Male; }
	}
	public static Hashtable UserIdTable {
		get { 
			Hashtable table = new Hashtable();
			table.Add("brainzid", GlobalParams.Instance.UserID);
			return table; 
		}
	}
	
	public static bool IsActiveScene {
		get { return IsInMainMenu || IsInMatchScene || IsInCinematicsScene; }
	}
	
	public static bool IsInMainMenu {
		get { return MainMenuManager.Instance != null; }
	}
	
	public static bool IsInMatchScene {
		get { return MatchGameManager.Instance != null; }
	}
	
	public static bool IsInCinematicsScene {
		get { return GangCinematic.Instance != null; }
	}
	
	public static bool IsInStartLevel {
		get { return UnityEngine.Object.FindObjectOfType(typeof(AppStarter)) != null; }
	}
	
	private static List<LinePoints> persistentLines = new List<LinePoints>();
	private static List<LinePoints> persistentBoxes = new List<LinePoints>();
	
	private struct LinePoints {
        public Vector3 a;
        public Vector3 b;
		public Color color;
    }
	
	public static MatchDificultyEnum CalculateMatchDifficulty(TeamSkills _player, TeamSkills _opponent)
	{
		double percent = (float)_player.AveragePoints / (float)_opponent.AveragePoints;

		if (percent >= MainConfig.Instance.difficultyLowerLevel)
			return MatchDificultyEnum.Easy;

		if (percent < MainConfig.Instance.difficultyUpperLevel)
			return MatchDificultyEnum.Hard;

		return MatchDificultyEnum.Medium;
	}
	
	public static int GetXpForDifficulty(MatchDificultyEnum difficulty)
	{
		switch (difficulty)
		{
			case MatchDificultyEnum.Easy:	return 30;
			case MatchDificultyEnum.Medium: return 50;
			default: 						return 100;
		}
	}

	public static Vector3 GetVector3(float[] floatArray)
	{
		return new Vector3(floatArray[0], floatArray[1], floatArray[2]);
	}

	public static Vector3 GetVector3(Vector vector)
	{
		return new Vector3(vector.x, vector.y, vector.z);
	}
	
	public static float[] GetFloatArray(Vector3 vector)
	{
		return new float[] {vector.x, vector.y, vector.z};
	}
	
	public static Vector GetVector(Vector3 vector)
	{
		return new Vector(vector.x, vector.y, vector.z);
	}
	
	public static Vector2D GetVector2D(Vector2 vector)
	{
		return new Vector2D(vector.x, vector.y);
	}

	public static string FormatTime(int milliseconds)
	{
		int minutes = ((milliseconds + 999) / 1000) / 60;
		int seconds = ((milliseconds + 999) / 1000) - (minutes * 60);

		if (seconds < 10)
			return minutes + ":0" + seconds;
		else
			return minutes + ":" + seconds;
	}
	
	public static string ConvertSecondsToStringHours(int timeInSeconds)
	{
		float result = 0f;
		result = timeInSeconds / 3600f;
		// 1.5f
		int temp = (int)(result * 100f);
		// 150
		float final = temp / 100f;
		return final.ToString();
	}

	public static string ConvertTimeFromSeconds(StartTimeFormatEnum startType, int timeInSeconds)
	{

		long days = 0;
		long hours = 0;
		long minutes = 0;
		long seconds = 0;
		
		switch(startType){
			case StartTimeFormatEnum.Days:
			days = timeInSeconds / (3600 * 24);
			hours = (timeInSeconds - ( days * 24 * 3600)) / 3600;
			minutes = (timeInSeconds - ( days * 24 * 3600 + hours * 3600)) / 60;
			seconds = timeInSeconds - ( days * 24 * 3600 + hours * 3600 + minutes * 60);
			return string.Format("{0:00}:{1:00}:{2:00}:{3:00}", days,hours,minutes,seconds);
			
			
			case StartTimeFormatEnum.Hours:
			hours = timeInSeconds / 3600;
			minutes = (timeInSeconds - ( hours * 3600)) / 60;
			seconds = timeInSeconds - ( days * 24 * 3600 + hours * 3600 + minutes * 60);
			return string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
			
			case StartTimeFormatEnum.Minutes:
			minutes = timeInSeconds / 60;
			seconds = timeInSeconds - ( days * 24 * 3600 + hours * 3600 + minutes * 60);
			
			return string.Format("{0:00}:{1:00}", minutes, seconds);
			
			default: 
			seconds = timeInSeconds;
			
			return string.Format("{0:00}",seconds);
		}
		
        
	}

	public static void DrawPhysicsSimulationDebug(PhysicsSimulation physSim, PhysicsDebug options)
	{
		if (options.IsDrawing)
		{
			if (randomColors == null)
			{
				randomColors = new Color[15];
				for (int i = 0; i < randomColors.Length; ++i)
					randomColors[i] = RandomColor;
			}

			int indexer = 0;
			foreach (BaseCollider collider in physSim.Colliders)
			{
				bool doDraw = false;
				if (collider.IsAsleep)
				{
					if (options.drawAsleepColliders)
						doDraw = true;
				}
				else if (collider.Mode == ColliderMode.Block)
				{
					if (collider.IsStatic && options.drawStaticBlocks)
						doDraw = true;
					else if (!collider.IsStatic && options.drawDynamicBlocks)
						doDraw = true;
				}
				else if (collider.Mode == ColliderMode.Trigger && options.drawTriggers)
					doDraw = true;

				if (doDraw)
				{
					Vector min = new Vector();
					Vector max = new Vector();
					collider.GetAABB(out min, out max);
					DrawDebugBox(Helpers.GetVector3(min), Helpers.GetVector3(max), randomColors[indexer % randomColors.Length]);
				}

				++indexer;
			}			
		}
	}

	public static void DrawDebugBox(Vector3 min, Vector3 max, Color color)
	{
		// Simple edges
		Debug.DrawLine(new Vector3(max.x, max.y, max.z), new Vector3(max.x, max.y, min.z), color);
		Debug.DrawLine(new Vector3(min.x, max.y, max.z), new Vector3(min.x, max.y, min.z), color);
		Debug.DrawLine(new Vector3(max.x, min.y, max.z), new Vector3(max.x, min.y, min.z), color);
		Debug.DrawLine(new Vector3(min.x, min.y, max.z), new Vector3(min.x, min.y, min.z), color);

		// Vertical edges
		Debug.DrawLine(new Vector3(max.x, max.y, max.z), new Vector3(max.x, min.y, max.z), color);
		Debug.DrawLine(new Vector3(min.x, max.y, max.z), new Vector3(min.x, min.y, max.z), color);
		Debug.DrawLine(new Vector3(max.x, max.y, min.z), new Vector3(max.x, min.y, min.z), color);
		Debug.DrawLine(new Vector3(min.x, max.y, min.z), new Vector3(min.x, min.y, min.z), color);

		// Horizontal edges
		Debug.DrawLine(new Vector3(max.x, max.y, max.z), new Vector3(min.x, max.y, max.z), color);
		Debug.DrawLine(new Vector3(max.x, min.y, max.z), new Vector3(min.x, min.y, max.z), color);
		Debug.DrawLine(new Vector3(max.x, max.y, min.z), new Vector3(min.x, max.y, min.z), color);
		Debug.DrawLine(new Vector3(max.x, min.y, min.z), new Vector3(min.x, min.y, min.z), color);
	}
	
	public static void DrawPersistentDebugLine(Vector3 lineStart, Vector3 lineEnd, Color color)
	{
		LinePoints lp = new LinePoints();
		lp.a = lineStart;
		lp.b = lineEnd;
		lp.color = color;
		persistentLines.Add(lp);
	}
	
	public static void DrawPersistentDebugBox(Vector3 min, Vector3 max, Color color)
	{
		LinePoints lp = new LinePoints();
		lp.a = min;
		lp.b = max;
		lp.color = color;
		persistentBoxes.Add(lp);
	}
	
	public static void DrawPersistentDebug()
	{
		foreach (LinePoints lp in persistentLines)
		{
			Debug.DrawLine(lp.a, lp.b, lp.color);
		}
		
		foreach (LinePoints lp in persistentBoxes)
		{
			DrawDebugBox(lp.a, lp.b, lp.color);
		}
	}

	private static Color[] randomColors;

	public static Color RandomColor
	{
		get	{ return new Color(UnityEngine.Random.Range(0.0f, 1.0f), UnityEngine.Random.Range(0.0f, 1.0f), UnityEngine.Random.Range(0.0f, 1.0f)); }
	}
	
	public static Transform SearchHierarchyForGameObject(Transform current, string name)
	{
		// depth first search
		if (current.name == name)
			return current;
		
		for (int i = 0; i < current.childCount; ++i)
		{
			Transform t = SearchHierarchyForGameObject(current.GetChild(i), name);
			if (t != null)
				return t;
		}
	   
	    return null;
	}
	
	public static void ChangeLayerOnChildren(Transform parent, string nameLayer)
	{
		int layer = LayerMask.NameToLayer(nameLayer);
		foreach (Transform child in parent)
		{
			child.gameObject.layer = layer;
			
			if (child.transform.childCount > 0)
				ChangeLayerOnChildren(child, nameLayer);
		}
	}
	
	public static void EnableRenderersOnChildren(Transform parent, bool enabled)
	{
		foreach (Transform child in parent)
		{
			if (child.renderer != null)
				child.renderer.enabled = enabled;
			
			if (child.transform.childCount > 0) 
				EnableRenderersOnChildren(child, enabled);
		}
	}
	
	public static void ReplaceLayerOnChildren(Transform parent, string findLayerName, string replaceLayerName)
	{
		int findLayer = LayerMask.NameToLayer(findLayerName);
		int replaceLayer = LayerMask.NameToLayer(replaceLayerName);
		
		foreach (Transform child in parent)
		{
			if (child.gameObject.layer == findLayer)
				child.gameObject.layer = replaceLayer;			
			
			if (child.transform.childCount > 0)
				ReplaceLayerOnChildren(child, findLayerName, replaceLayerName);
						
		}
	}
	
	public static string GetPictureFacebook(string snid)
	{
		return "https://graph.facebook.com/" + snid + "/picture/";
	}
	
	public static bool IsAlmostEqual(float a, float b, float threshold)
	{
		return Mathf.Abs(a - b) < threshold;
	}
	public static bool IsAlmostEqual(Vector3 a, Vector3 b, float threshold)
	{
		return (a - b).sqrMagnitude < (threshold * threshold); // sqrMagnitude is faster
	}

	public static UnityPlayer GetUnityPlayerFromCollider(BaseCollider collider)
	{
		foreach (UnityPlayer p in MatchGameManager.Instance.Players)
			if (p.SimPlayer.Collider == collider)
				return p;

		return null;
	}

	public static UnityPlayer GetClosestPlayerToTarget(UnityPlayer target, TeamSides side, bool onlyAvailablePlayers)
	{
		UnityPlayer closestPlayer = null;
		float shortestDistance = float.MaxValue;
		foreach (UnityPlayer p in MatchGameManager.Instance.Players)
		{
			// Not the same player
			if (p.SimPlayer.ID != target.SimPlayer.ID)
			{
				// If it should be of a certain team
				if (side == TeamSides.None || side == p.SimPlayer.SimTeam.Side)
				{
					// If it should only be from the available ones
					if (!onlyAvailablePlayers || p.SimPlayer.IsAvailable)
					{
						float dist = (p.SimPlayer.Position - target.SimPlayer.Position).Size2D;
						
						if (dist < shortestDistance)
						{
							closestPlayer = p;
							shortestDistance = dist;
						}	
					}
				}
			}			
		}
		
		return closestPlayer;
	}

	public static UnityPlayer GetClosestPlayerToPoint(Vector point, TeamSides side, bool onlyAvailablePlayers)
	{
		UnityPlayer closestPlayer = null;
		float shortestDistance = float.MaxValue;
		foreach (UnityPlayer p in MatchGameManager.Instance.Players)
		{
			// If it should be of a certain team
			if (side == TeamSides.None || side == p.SimPlayer.SimTeam.Side)
			{
				// If it should only be from the available ones
				if (!onlyAvailablePlayers || p.SimPlayer.IsAvailable)
				{
					float dist = (p.SimPlayer.Position - point).Size2D;
					
					if (dist < shortestDistance)
					{
						closestPlayer = p;
						shortestDistance = dist;
					}	
				}
			}
		}
		
		return closestPlayer;
	}

	public static float GetBoneTransformPositionAdjustedForCamera(MainMenuAvatar player, BodyPartType seccionType)
	{
		switch (seccionType)
		{
		case BodyPartType.Head:
			Vector3 headPosition = player.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 Head").position;
			return headPosition.y;
		case BodyPartType.Chest:
			Vector3 chestPosition = player.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1").position;
			return chestPosition.y;
		case BodyPartType.Legs:
			Vector3 legsPosition =  (player.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 L Thigh/Bip01 L Calf").position + player.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 R Thigh/Bip01 R Calf").position) / 2;
			return legsPosition.y;
		case BodyPartType.Feet:
			Vector3 feetPosition =  (player.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 L Thigh/Bip01 L Calf/Bip01 L Foot").position + player.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 R Thigh/Bip01 R Calf/Bip01 R Foot").position) / 2;
			return feetPosition.y + 0.2f;
		default:
			return player.transform.position.y;
		}
	}
	
	public static Vector3 GetHeadObject(GameObject player)
	{
		return player.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 Head").position;
	}
	
	public static string NameOf(Action callback) 
	{
		return callback.Method.Name;
	}
	
	public static bool IsValidId(string id)
	{
		return !string.IsNullOrEmpty(id) && id != "-1";
	}
	
	public static OpponentInformation CreateRandomOpponentInfo()
	{	
		return CreateRandomOpponentInfo(RandomGender);
	}
	
	public static OpponentInformation CreateRandomOpponentInfo(GenderType gender)
	{	
		if (GlobalParams.Instance.HasLocalAssetResources)
		{
			OpponentInformation info = new OpponentInformation();
			LocalAssetInfoContainer tmpContainer = AssetFactory.Instance.localAssetInfo;
			info.Gender = gender;
			
			if (info.Gender == GenderType.Female)
			{
				info.Products.Bottom.asset.url = LocalAssetInfoContainer.GetRandomPrefabName(tmpContainer.femaleBottoms);
				info.Products.Hair.asset.url = LocalAssetInfoContainer.GetRandomPrefabName(tmpContainer.femaleHairs);
				info.Products.Head.asset.url = AvatarFactory.Instance.defaultFemaleHeadURL;
				info.Products.Sneakers.asset.url = LocalAssetInfoContainer.GetRandomPrefabName(tmpContainer.femaleSneakers);
				info.Products.Top.asset.url = LocalAssetInfoContainer.GetRandomPrefabName(tmpContainer.femaleTops);
			}
			else
			{
				info.Products.Bottom.asset.url = LocalAssetInfoContainer.GetRandomPrefabName(tmpContainer.maleBottoms);
				info.Products.Hair.asset.url = LocalAssetInfoContainer.GetRandomPrefabName(tmpContainer.maleHairs);
				info.Products.Head.asset.url = AvatarFactory.Instance.defaultMaleHeadURL;
				info.Products.Sneakers.asset.url = LocalAssetInfoContainer.GetRandomPrefabName(tmpContainer.maleSneakers);
				info.Products.Top.asset.url = LocalAssetInfoContainer.GetRandomPrefabName(tmpContainer.maleTops);
			}
			
			return info;
		}
		else
		{
			Debug.LogError("This method only works if local resources are available");
			return new OpponentInformation();
		}
	}

	public static OpponentInformation CreateBotOpponentInfo(GenderType gender)
	{	
		if (GlobalParams.Instance.HasLocalAssetResources)
		{
			OpponentInformation info = new OpponentInformation();
			info.Gender = gender;
			AvatarFactory avatarFactory = AvatarFactory.Instance;
			if (info.Gender == GenderType.Female)
			{
				info.Products.Bottom.asset.url = avatarFactory.botFemaleProducts.Bottom.asset.url;
				info.Products.Hair.asset.url = avatarFactory.botFemaleProducts.Hair.asset.url;
				info.Products.Head.asset.url = avatarFactory.botFemaleProducts.Head.asset.url;
				info.Products.Sneakers.asset.url = avatarFactory.botFemaleProducts.Sneakers.asset.url;
				info.Products.Top.asset.url = avatarFactory.botFemaleProducts.Top.asset.url;
			}
			else
			{
				info.Products.Bottom.asset.url = avatarFactory.botMaleProducts.Bottom.asset.url;
				info.Products.Hair.asset.url = avatarFactory.botMaleProducts.Hair.asset.url;
				info.Products.Head.asset.url = avatarFactory.botMaleProducts.Head.asset.url;
				info.Products.Sneakers.asset.url = avatarFactory.botMaleProducts.Sneakers.asset.url;
				info.Products.Top.asset.url = avatarFactory.botMaleProducts.Top.asset.url;
			}
			
			return info;
		}
		else
		{
			Debug.LogError("This method only works if local resources are available");
			return new OpponentInformation();
		}
	}
	public static OpponentInformation CreateRandomOpponentInfo(List<OpponentInformation> infoList)
	{			
		GenderType gender = RandomGender;
		
		bool allow = false;
		foreach (OpponentInformation opponent in infoList)
		{
			if (opponent.Gender == gender)
			{
				allow = true;
				break;
			}
		}
		
		if (!allow)
		{
			gender = gender == GenderType.Female ? GenderType.Male : GenderType.Female;	
		}		

		List<ProductData> tops = new List<ProductData>();
		List<ProductData> bottoms = new List<ProductData>();
		List<ProductData> hairs = new List<ProductData>();
		List<ProductData> head = new List<ProductData>();
		List<ProductData> shoes = new List<ProductData>();
		
		foreach (OpponentInformation opponent in infoList)
		{
			if (opponent.Gender == gender)
			{
				tops.Add(opponent.Products.Top);
				bottoms.Add(opponent.Products.Bottom);
				hairs.Add(opponent.Products.Hair);
				head.Add(opponent.Products.Head);
				shoes.Add(opponent.Products.Sneakers);
			}
		}
		
		OpponentInformation info = new OpponentInformation();
		info.Gender = gender;
		
		int index = UnityEngine.Random.Range(0, tops.Count);
		info.Products.Top = tops[index];
		
		index = UnityEngine.Random.Range(0, bottoms.Count);
		info.Products.Bottom = bottoms[index];
		
		index = UnityEngine.Random.Range(0, hairs.Count);
		info.Products.Hair = hairs[index];
		
		index = UnityEngine.Random.Range(0, head.Count);
		info.Products.Head = head[index];
		
		index = UnityEngine.Random.Range(0, shoes.Count);
		info.Products.Sneakers = shoes[index];
		
		return info;
	}

	public static AvatarInformation CreateRandomAvatarInfo(List<OpponentInformation> infoList)
	{
		return CreateLocalAvatarInfo(Helpers.CreateRandomOpponentInfo(infoList));
	}

	public static AvatarInformation CreateRandomAvatarInfo(GenderType gender)
	{
		return CreateLocalAvatarInfo(Helpers.CreateRandomOpponentInfo(gender));
	}
	
	public static AvatarInformation CreateRandomAvatarInfo()
	{
		return CreateRandomAvatarInfo(RandomGender);
	}
	
	public static AvatarInformation CreateRandomBotInfo()
	{
		GenderType gender = RandomGender;
		return CreateLocalAvatarInfo(Helpers.CreateBotOpponentInfo(gender));
	}
	
	public static AvatarInformation CreateLocalAvatarInfo(OpponentInformation oppInfo)
	{
		AvatarSize size = new AvatarSize();
		size.Height = UnityEngine.Random.Range(0f, 1f);
		size.Size = UnityEngine.Random.Range(0f, 1f);
		return CreateLocalAvatarInfo(oppInfo, size);
	}

	public static AvatarInformation CreateLocalAvatarInfo(OpponentInformation oppInfo, AvatarSize size)
	{
		AvatarInformation info = new AvatarInformation();
		info.FaceURL = string.Empty;
		info.Gender = oppInfo.Gender;
		info.ID = "-1";
		info.Products = oppInfo.Products;
		info.Size = size;
		
		return info;
	}
	
	public static string GetAssetNameFromURL(string url)
	{				
		int rxFrom = url.LastIndexOf('/') + 1;
		int rxTo = url.LastIndexOf(".zeroasset");
		
		// if there isn't that extension, get the complete object following the last slash
		if (rxTo < rxFrom)
			rxTo = url.Length;
		
		string result = url.Substring(rxFrom, rxTo - rxFrom);
		return result;
	}
	
	public static bool MorphProductMeshes(GameObject avatar, string productName, float alpha, bool destroyOriginalMeshes)
	{
		Mesh fatMesh = null, thinMesh = null;
		GameObject fatGO = null, thinGO = null;
		
		fatGO = FindGameObject(productName + "_Fat", avatar, true);
		if (fatGO != null)
		{
			fatMesh = (fatGO.renderer as SkinnedMeshRenderer).sharedMesh;
		}
		
		thinGO = FindGameObject(productName + "_Thin", avatar, true);		
		if (thinGO != null)
		{
			thinMesh = (thinGO.renderer as SkinnedMeshRenderer).sharedMesh;
		}
		
		if (fatMesh == null || thinMesh == null)
		{
			Debug.LogWarning("Fat/Thin meshes not found for " + productName);
			return false;
		}
		
		GameObject resultGO = FindGameObject(productName + "_Morph", avatar, true);
		if (resultGO == null)
		{
			resultGO = (GameObject) UnityEngine.Object.Instantiate(fatGO);
			resultGO.transform.parent = avatar.transform;
			resultGO.transform.position = fatGO.transform.position;
			resultGO.transform.rotation = fatGO.transform.rotation;
			resultGO.name = productName + "_Morph";	
			SkinnedMeshRenderer smr = resultGO.renderer as SkinnedMeshRenderer;
			smr.updateWhenOffscreen = true;
			smr.sharedMesh = (Mesh) UnityEngine.Object.Instantiate(smr.sharedMesh);
		}
		resultGO.SetActive(true);
		
		Mesh resultMesh = (resultGO.renderer as SkinnedMeshRenderer).sharedMesh;
		bool morphed = MorphMesh(thinMesh, fatMesh, alpha, resultMesh); 
		if (!morphed) Debug.LogWarning("Failed applying morphing on " + productName);
		
		if (destroyOriginalMeshes)
		{
			UnityEngine.Object.Destroy(fatGO);
			UnityEngine.Object.Destroy(thinGO);
		}
		else
		{
			thinGO.SetActive(false);
			fatGO.SetActive(false);
		}
		
		return morphed;
	}
	
	public static bool MorphMesh(Mesh m0, Mesh m1, float alpha, Mesh result)
	{
		Vector3[] m0Vertices = m0.vertices;
		Vector3[] m1Vertices = m1.vertices;
		Vector3[] resultVertices = new Vector3[result.vertexCount];
		
		if (m0Vertices.Length != m1Vertices.Length || m0Vertices.Length != resultVertices.Length)
		{
			Debug.LogWarning("Meshes to morph have different number of vertices: " + m0Vertices.Length + " - " + m1Vertices.Length + " - " + resultVertices.Length);
			return false;
		}
		
		for (int i = 0; i < resultVertices.Length; ++i)
		{
			resultVertices[i] = Vector3.Lerp(m0Vertices[i], m1Vertices[i], alpha);
		}
		
		result.vertices = resultVertices;
		result.RecalculateBounds();
		
		return true;
	}
	
	public static GameObject FindGameObject(string name, GameObject parent, bool includeInactive)
	{
		Component[] transforms = parent.GetComponentsInChildren(typeof(Transform), includeInactive);
		foreach (Transform t in transforms)
		{
			if (t.name == name)
				return t.gameObject;
		}
		
		return null;
	}

	public static string ToStringNoRounding(Vector2 v)
	{
		return "(" + v.x + ", " + v.y + ")";
	}
	
	public static string ToStringNoRounding(Vector3 v)
	{
		return "(" + v.x + ", " + v.y + ", " + v.z + ")";
	}
	
	public static float GetAngleBetweenVectors(Vector3 fromDir, Vector3 toDir)
	{
		float result = Vector3.Angle(fromDir, toDir);
		Vector3 cross = Vector3.Cross(fromDir, toDir);
		if (cross.z > 0)
			result = -result;
		return result;
	}
	
	public static Hashtable ConvertColorIntoHashtable(Color color)
	{
		Hashtable table = new Hashtable();
		table.Add("R", color.r);
		table.Add("G", color.g);
		table.Add("B", color.b);
		return table;
	}
	
	public static Color ConvertHashtableIntoColor(Hashtable table)
	{
		Color color = new Color();
		color.r = (float)(double)table["R"];
		color.g = (float)(double)table["G"];
		color.b = (float)(double)table["B"];
		return color;
	}
	
	public static Color ConvertColor32IntoColor(Color32 color32)
	{
		Color color = new Color(color32.r / 255f, color32.g / 255f, color32.b / 255f, color32.a / 255f);
		return color;
	}
	
	public static float GetColorDiffFactor(Color a, Color b)
	{
		Vector3 subtrack = new Vector3(a.r - b.r, a.g - b.g, a.b - b.b);
		return subtrack.magnitude;
	}

	public static Texture2D GetColorizedTexture(Texture2D baseTexture, Color tint)
	{
		Color[] iniColors = baseTexture.GetPixels();
		
		for (int i = 0; i < iniColors.Length; i++)
		{
			iniColors[i] *= tint;
		}
		
		Texture2D loTex = (Texture2D)UnityEngine.Object.Instantiate(baseTexture);
		loTex.SetPixels(iniColors);
		loTex.Apply(true);
		
		return loTex;
	}
	
	public static Color AddColorsClamped(Color a, Color b)
	{
		Color result;
		result.r = Mathf.Clamp01(a.r + b.r);
		result.g = Mathf.Clamp01(a.g + b.g);
		result.b = Mathf.Clamp01(a.b + b.b);
		result.a = Mathf.Clamp01(a.a + b.a);
		
		return result;
	}

	public static bool IsRivalPlayer(UnityPlayer player)
	{
		return !(player.SimPlayer.SimTeam.Side == TeamSides.PlayerTeam);
	}
	
	public static void HideLoadingScreen()
	{
		LoadingScreenDrawer loadingScreen = (LoadingScreenDrawer) UnityEngine.Object.FindObjectOfType(typeof(LoadingScreenDrawer));		
		if (loadingScreen != null)
		{
			loadingScreen.enabled = false;
			loadingScreen.loadingLabel.Hide(true);
			loadingScreen.loadingSprite.Hide(true);
		}
	}
	
	public static object GetEnumMemberFromName(Type enumType, string name)
	{
		if (Enum.IsDefined(enumType, name))
		{
			return Enum.Parse(enumType, name, true);
		}
		
		return null;
	}
	
	public static void ScheduleLocalNotification(string message, int delayInSeconds, int notificationId = -2)
	{
		if (notificationId < 0)
		{
			Debug.LogWarning("The notificationId was not given or is invalid (" + notificationId + ")." +
				" The LocalNotification will not be scheduled.");
			return;
		}
		
		ScheduleLocalNotificationAndroid(message, delayInSeconds, notificationId);	
	}
	
	public static void ScheduleLocalNotification(string message, DateTime time, int notificationId = -2)
	{
		if (notificationId < 0)
		{
			Debug.LogWarning("The notificationId was not given or is invalid (" + notificationId + ")." +
				" The LocalNotification will not be scheduled.");
			return;
		}
		
		TimeSpan diffTimeSpan = time - DateTime.Now;
		int diffSeconds = (int) diffTimeSpan.TotalSeconds;
		ScheduleLocalNotificationAndroid(message, diffSeconds, notificationId);		
	}
	
	public static void CancelLocalNotification(string message, int notificationId = -2)
	{
		if (notificationId < 0)
		{
			Debug.LogWarning("The notificationId was not given or is invalid (" + notificationId + ")." +
				" The LocalNotification will not be canceled.");
			return;
		}
		
		#if UNITY_ANDROID
		TalvaniaTools.CancelLocalNotification(notificationId);
		#endif
	}
	
	private static void ScheduleLocalNotificationAndroid(string message, int delayInSeconds, int notificationId = -2)
	{
		#if UNITY_ANDROID
		TalvaniaTools.ScheduleLocalNotification("Social Street Soccer", message, message, delayInSeconds, notificationId, "ic_stat_notify_std");
		#endif
	}
	
	public static int GetNotificationIdFromTimeGateId(TimeGateIds id)
	{
		return -3;
	}
	
	public static void AddServiceVersionToTable(Hashtable table, string version)
	{
		table.Add("version", version);
	}
	
	public static int ParseCostPackageToInt(string packageValue)
	{
		int result = 0;
		bool isParsed =false;
		if(packageValue != String.Empty){
			
			//Remove All space from string 
			string[] splitStrings = packageValue.Split(" ".ToCharArray());
			string normStr;
			foreach(string str in splitStrings)
			{
				normStr = str.Replace(".",string.Empty);
				normStr = normStr.Replace(",",string.Empty);
				normStr = normStr.Replace("'",string.Empty);
				isParsed = int.TryParse(normStr,out result);
				if(isParsed)
					break;
			}
		}
		
	 	return result;
	}
	
	public static object ReturnHashtableValue(Hashtable _table, string _key, object _defaultValue)
	{
		if (_table == null) { Debug.LogError("hashtable is null"); return _defaultValue;}
		if (_table.ContainsKey(_key))
		{
			return _table[_key];
		}else{
			Debug.LogError(_key+" does not exist in hashtable");
			return _defaultValue;
		}
	}
	
	public static IAPPlatformID GetPlatform()
	{
		#if UNITY_ANDROID
		return IAPManager.Instance.AndroidMarket;		
		
		#elif UNITY_IPHONE
		return IAPPlatformID.AppStore;
		#else
		return IAPPlatformID.None;
		#endif
	}

	public static bool IsLastestVersion(string lastVersion, string bundleVersion)
	{
		if(String.IsNullOrEmpty(lastVersion))
		{
			return true;
		}
		
		if(String.IsNullOrEmpty(bundleVersion))
		{
			return false;
		}
			
		string[] lastVer = lastVersion.Split(new char[]{'.'});
		string[] devVer = bundleVersion.Split(new char[]{'.'});
		int maxLength = lastVer.Length > devVer.Length? lastVer.Length : devVer.Length;
		
		int[] deviceVersion = new int[maxLength];
		int[] tmpLastVersion = new int[maxLength];
		
		for(int i = 0; i < maxLength; ++i)
		{	
			tmpLastVersion[i] = i < lastVer.Length? int.Parse(lastVer[i]):-1;
			deviceVersion[i]= i < devVer.Length? int.Parse(devVer[i]):-1;
		}
		
		return CompareVersions(deviceVersion, tmpLastVersion);
	}
	
	private static bool CompareVersions(int[] deviceVersion, int[] lastVersion)
	{
		for(int i = 0; i < deviceVersion.Length; ++i)
		{
			if(deviceVersion[i] < lastVersion[i])
				return false;
			
			if(deviceVersion[i] > lastVersion[i])
				return true;
		}
		
		return true;
	}
	
	public static string GetBundleVersion()
	{
		string bundle = TalvaniaTools.getBundleVersion();
		string version = string.Empty;
		string[] tmpBundle = bundle.Split(new char[]{'-'}); // Added for using min version to check last version
		if(tmpBundle != null && tmpBundle.Length > 0)
		{
			version = tmpBundle[0];
		}
		
		return version;
	}
	
	public static List<BoostType> GetBoostTypeList(List<BoostInfo> list)
	{
		List<BoostType> typeList = new List<BoostType>();
		
		foreach(BoostInfo element in list)
		{
			typeList.Add(element.name);
		}
		
		
		string str=	"Selected boosts: ";
		foreach(BoostType type in typeList)
		{
			str += type +", ";
		}
		
		Debug.Log(str);
		
		return typeList;
	}
	
	public static void PlayCommonButtonSound()
	{
		if(UISoundAttributes.Instance)
			UISoundAttributes.Instance.PlaySound(UISoundCategory.CommonMenuButton);
	}
	
	public static bool ClosePopUp()
	{
		PopUpMessage[] popups = UnityEngine.Object.FindObjectsOfType(typeof(PopUpMessage)) as PopUpMessage[];
		
		foreach(PopUpMessage popup in popups)
		{
			if(popup.IsVisible)
			{
				PlayCommonButtonSound();
				popup.CloseButtonPressed();	
				return true;
			}
		}
		return false;
		
	}
	
	public static string GetRateAppUrl()
	{
		switch (Application.platform)
		{
		case RuntimePlatform.Android:
			string packID = GetPackID();
			
			if(IAPManager.Instance.AndroidMarket == IAPPlatformID.SamsungApps)
			{
				return "samsungapps://ProductDetail/" + packID; //Samsungs
			}
			else	if(IAPManager.Instance.AndroidMarket == IAPPlatformID.GooglePlay)
			{
				return  "market://details?id=" + packID; //Googles
			}
			break;
		
		case RuntimePlatform.IPhonePlayer:
			float ver = iOSVersion();
			if(ver < 7.0f)
			{
				return "itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id="+GlobalParams.Instance.AppiOSID;
			}
			else
			{
				return "itms-apps://itunes.apple.com/app/id"+GlobalParams.Instance.AppiOSID;
			}
		}
		
		return string.Empty;
	}
	
	static string GetPackID()
	{
		string value = IAPManager.Instance.Prefix;
		string packID = value.Substring(0, value.Length-1); // remove final dot
		return packID;
	}
	
	static float iOSVersion()
	{
		// return a version in float value i.e. 6.1
		string ver = SystemInfo.operatingSystem;
		ver = ver.Replace("iPhone OS ",string.Empty);
		// one digit Main Version
		float version = float.Parse(ver.Substring(0,1));
		return version;
	}
	
	public static bool HasUITouched{
		get {
			if (UIManager.instance != null)
				return UIManager.instance.DidAnyPointerHitUI();

			return false;
		}
	}
	
	public static string ConvertToUTF8(string text)
	{
		string tempText = text;	
		
		tempText = tempText.Replace("&#x00c0;","À");
		tempText = tempText.Replace("&#x00c1;","Á");
		tempText = tempText.Replace("&#x00c2;","Â");
		tempText = tempText.Replace("&#x00c3;","Ã");
		tempText = tempText.Replace("&#x00c4;","Ä");
		tempText = tempText.Replace("&#x00c5;","Å");
		tempText = tempText.Replace("&#x00c6;","Æ");
		tempText = tempText.Replace("&#x00c7;","Ç");
		tempText = tempText.Replace("&#x00c8;","È");
		tempText = tempText.Replace("&#x00c9;","É");
		tempText = tempText.Replace("&#x00ca;","Ê");
		tempText = tempText.Replace("&#x00cb;","Ë");
		tempText = tempText.Replace("&#x00cc;","Ì");
		tempText = tempText.Replace("&#x00cd;","Í");
		tempText = tempText.Replace("&#x00ce;","Î");
		tempText = tempText.Replace("&#x00cf;","Ï");
		tempText = tempText.Replace("&#x00d1;","Ñ");
		tempText = tempText.Replace("&#x00d2;","Ò");
		tempText = tempText.Replace("&#x00d3;","Ó");
		tempText = tempText.Replace("&#x00d4;","Ô");
		tempText = tempText.Replace("&#x00d5;","Õ");
		tempText = tempText.Replace("&#x00d6;","Ö");
		tempText = tempText.Replace("&#x00d8;","Ø");
		tempText = tempText.Replace("&#x00d9;","Ù");
		tempText = tempText.Replace("&#x00da;","Ú");
		tempText = tempText.Replace("&#x00db;","Û");
		tempText = tempText.Replace("&#x00dc;","Ü");
		tempText = tempText.Replace("&#x00dd;","Ý");
		tempText = tempText.Replace("&#x00df;","ß");
		tempText = tempText.Replace("&#x00e0;","à");
		tempText = tempText.Replace("&#x00e1;","á");
		tempText = tempText.Replace("&#x00e2;","â");
		tempText = tempText.Replace("&#x00e3;","ã");
		tempText = tempText.Replace("&#x00e4;","ä");
		tempText = tempText.Replace("&#x00e5;","å");
		tempText = tempText.Replace("&#x00e6;","æ");
		tempText = tempText.Replace("&#x00e7;","ç");
		tempText = tempText.Replace("&#x00e8;","è");
		tempText = tempText.Replace("&#x00e9;","é");
		tempText = tempText.Replace("&#x00ea;","ê");
		tempText = tempText.Replace("&#x00eb;","ë");
		tempText = tempText.Replace("&#x00ec;","ì");
		tempText = tempText.Replace("&#x00ed;","í");
		tempText = tempText.Replace("&#x00ee;","î");
		tempText = tempText.Replace("&#x00ef;","ï");
		tempText = tempText.Replace("&#x00f0;","ð");
		tempText = tempText.Replace("&#x00f1;","ñ");
		tempText = tempText.Replace("&#x00f2;","ò");
		tempText = tempText.Replace("&#x00f3;","ó");
		tempText = tempText.Replace("&#x00f4;","ô");
		tempText = tempText.Replace("&#x00f5;","õ");
		tempText = tempText.Replace("&#x00f6;","ö");
		tempText = tempText.Replace("&#x00f8;","ø");
		tempText = tempText.Replace("&#x00f9;","ù");
		tempText = tempText.Replace("&#x00fa;","ú");
		tempText = tempText.Replace("&#x00fb;","û");
		tempText = tempText.Replace("&#x00fc;","ü");
		tempText = tempText.Replace("&#x00fd;","ý");
		tempText = tempText.Replace("&#x00ff;","ÿ");
		return tempText;
	}
	
	public static IEnumerator PlaySplashScreenVideo()
	{
		string videoName = "splash";
		string videoExtension = Application.platform == RuntimePlatform.IPhonePlayer? ".m4v": ".mp4";
		string path = videoName + videoExtension;
		Handheld.PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
		yield return new WaitForEndOfFrame(); // Another sleep is included on FullScreenMovie of Unity
	}
	
	public static int ConvertMoneyToMinorMoney(float money)
	{
		float moneyToString = money * 100f;
		
		string stringValue = moneyToString.ToString("G7");		
		
		stringValue = stringValue.Replace(",", string.Empty);		
		stringValue = stringValue.Replace(".", string.Empty);		
		
		int minorMoney = int.Parse(stringValue);
		
 		return minorMoney;
	}

	public static IAPProductID StringToIAPProductID(string stringId)
	{
		// We remove the prefix and the dot as the productID from the SSS Server
		// does not have it...
		if (stringId.Contains(IAPManager.Instance.Prefix))
		{
			stringId = stringId.Replace(IAPManager.Instance.Prefix, string.Empty);
		}

		IAPProductID productID;
		if (Enum.IsDefined(typeof(IAPProductID), stringId))
		{
			productID = 
				(IAPProductID) Enum.Parse(typeof(IAPProductID), stringId, true);
		}
		else
		{
			productID = IAPProductID.ProductCount;
		}
		
		return productID;
	}
	
	public static bool IsValidUserName( string inputName )
	{	
		// Samsung minimal guidelines
		// Minimum 3 characters
		// Maximum 7 characters
		
		string totalCharsUsed = inputName.Trim() ;
		
		if ( totalCharsUsed.Length <= 2 )
			return false ;
		
		if ( inputName.Length > 7 )
			return false ;
		
		return true ;
	}
}
