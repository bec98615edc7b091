/*
 * Keeps the road ahead of the player filled with traffic cars, distance milestones, repair pickups
 * and friends' record markers, and removes objects that fall far behind. Each frame populateTrack
 * first moves every lane's planning mark forward at that lane's speed. generateTraffic then steers
 * a planned route from lane to lane and spaces cars using the tier's difficulty curve, evaluated
 * at the moment a car at top speed would reach each spot. Cars planned beyond the spawn horizon
 * wait in per-lane caches, and processCache releases them. Transport shifts all state when the
 * world is moved back. Night races use a seeded Random, a car limit and their own difficulty
 * table, and skip milestones and friend markers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SpawnManager : MonoBehaviour
{
	/// <summary>
	/// Pairs easy and hard traffic settings for one tier; difficultyAt maps race time to a blend
	/// factor that Mathf.Lerp clamps to 0..1, where 0 gives the easy values and 1 the hard ones.
	/// </summary>
	[Serializable]
	public class DifficultySetup {
		public float easyTrafficMinHeadroom;
		public float easyTrafficMaxHeadroom;
		public float easyTrafficMinSpace;
		public float easyTrafficMaxSpace;
		public float easyTrafficLaneChangeGap;
		
		public float hardTrafficMinHeadroom;
		public float hardTrafficMaxHeadroom;
		public float hardTrafficMinSpace;
		public float hardTrafficMaxSpace;
		public float hardTrafficLaneChangeGap;
		
		public AnimationCurve difficultyAt;
	}
	
	private const float killMin = -200f;
	private const float populateMax = 250f;
	private const int laneChangeBoringLimit = 3;
	
	public static SpawnManager Instance;
	
	/// <summary>
	/// Indexed by the TierCalculator tier, so it needs an entry for every tier that can occur;
	/// nightRaceDifficulty replaces it in night races.
	/// </summary>
	public SpawnManager.DifficultySetup[] difficlutyForClass;
	public SpawnManager.DifficultySetup[] nightRaceDifficulty;
	
	public float startHeadroom = 110f;
	public float milestoneFirst = 3100f;
	public float milestoneIncrement = 3000f;
	public float milestoneAccelerate = 600f;
	public List<CarPhysics> enemies = new List<CarPhysics>();
	private Lane[] lanes;
	private float populate;
	private float lastPopulate;
	private float populateRel;
	private int num_lanes;
	public float[] laneSpeed;
	/// <summary>
	/// Per lane, the z position up to which traffic has been planned; it advances with the lane's
	/// speed and is shifted by Transport.
	/// </summary>
	private float[] fill;
	/// <summary>
	/// Lane the planned route currently occupies; playerRouteChangeLane keeps it between 1 and
	/// num_lanes-1, so lane 0 never gets traffic.
	/// </summary>
	private int lane;
	private int laneChangeNormalizer;
	private float carlength = 5.25f;
	/// <summary>
	/// Buffer that GetRecords refills through ref on every call.
	/// </summary>
	private List<FriendRecord> records = new List<FriendRecord>();
	private FriendRecordsContainer friend_record;
	private System.Random random;
	private bool nightRace;
	private CarClasses classes;
	private int carsSpawned;
	
	private void Awake()
	{
		Instance = this;
		
		Social.friendScoresRefreshed += FriendScoresrefreshed;
		
		this.friend_record = Profile.Instance.social.myFriends;
	}
	
	private void Start()
	{
		if (this.classes == null)
		{
			this.classes = GameObject.FindObjectOfType<CarClasses>();
		}
		
		this.nightRace = GameMode.Instance.nightRaceConfig.nightRace;
		
		float enemyMinSpeed;
		float enemyMaxSpeed;
		
		if (!this.nightRace)
		{
			// Loads friend records for the player's current tier before any markers are requested.
			this.friend_record.InitTier(TierCalculator.GetTier(Profile.Instance.selectedPlayerCarTuning));
			
			this.random = new System.Random();
			
			int carIndex = Profile.Instance.data.playerCars.GetIndex(Profile.Instance.data.playerCars.selectedCarID);
			
			int tierIncrement = Profile.Instance.data.playerCars.cars[carIndex].tierIncrement;
			// Cars with a tierIncrement below 1 take traffic speeds from the enemy prefab; others
			// use speeds stored on the player car.
			if (tierIncrement < 1)
			{
				enemyMinSpeed = GameMode.Instance.getEnemyCar().GetComponent<TrafficCarParams>().minSpeed;
				enemyMaxSpeed = GameMode.Instance.getEnemyCar().GetComponent<TrafficCarParams>().maxSpeed;
			}
			else
			{
				enemyMinSpeed = Profile.Instance.data.playerCars.cars[carIndex].enemyCarMinSpeed;
				enemyMaxSpeed = Profile.Instance.data.playerCars.cars[carIndex].enemyCarMaxSpeed;
			}
		}
		else
		{
			// The seed makes the random sequence repeat for the same night race.
			this.random = new System.Random(GameMode.Instance.nightRaceConfig.seed);
			enemyMinSpeed = GameMode.Instance.getEnemyCar().GetComponent<TrafficCarParams>().minSpeed;
			enemyMaxSpeed = GameMode.Instance.getEnemyCar().GetComponent<TrafficCarParams>().maxSpeed;
		}
		
		this.num_lanes = GameMode.Instance.allLanes.Count;
		this.lanes = new Lane[this.num_lanes];
		this.laneSpeed = new float[this.num_lanes];
		this.fill = new float[this.num_lanes];
		for (int i = this.num_lanes - 1; i >= 0; i--)
		{
			this.lanes[i] = new Lane(i);
			// Lane 1 gets the maximum speed and the last lane the minimum, e.g. with 5 lanes,
			// speeds of 20 and 35 give a step of 5 and lanes 1..4 run at 35, 30, 25, 20 (lane 0
			// gets 40).
			// At least three lanes are needed for a nonzero divisor.
			this.laneSpeed[i] = enemyMaxSpeed - (i - 1) * ((enemyMaxSpeed - enemyMinSpeed) / (this.num_lanes - 2));
			// Every lane's first route segment begins startHeadroom ahead of the player.
			this.fill[i] = GameMode.Instance.CarPos.z + this.startHeadroom;
		}
		this.lane = 1;
		this.createMilestone(400f);
		
		this.populateTrack();
	}
	
	private void Update()
	{
		if (!GameMode.Instance.isEndGame())
		{
			this.populateTrack();
		}
	}

	public void FriendScoresrefreshed(){
		Debug.Log (" friends records arrived ");
		this.friend_record.InitTier(TierCalculator.GetTier(Profile.Instance.selectedPlayerCarTuning));
		
	}
	
	public void OnDestroy()
	{
		Social.friendScoresRefreshed -= FriendScoresrefreshed;
		
		if (SpawnManager.Instance == this)
		{
			SpawnManager.Instance = null;
		}
	}
	
	private void refreshGroupBounds()
	{
		if (this.lanes != null && this.lanes.Length > 0)
		{
			for (int i = this.lanes.Length - 1; i >= 0; i--)
			{
				this.lanes[i].refreshBounds();
			}
		}
	}

	/// <summary>
	/// Milestones sit at milestoneFirst and then at gaps that grow by milestoneAccelerate: with the
	/// defaults, 3100, 6100, 9700, 13900. Returns true if one falls in (from, at], so each is
	/// reported once across consecutive frames.
	/// </summary>
	private bool isMilestone(float from, float at)
	{
		float milestone = this.milestoneFirst;
		float increment = this.milestoneIncrement;
		while (milestone <= at)
		{
			if (milestone > from && milestone <= at)
			{
				return true;
			}
			milestone += increment;
			increment += this.milestoneAccelerate;
		}
		return false;
	}
	
	private void createMilestone(float at)
	{
		PopulationGroup.create(base.gameObject, at, this.lanes[0], GameMode.Instance.itemPrefabs.milestone);
	}	
	
	public void createRepair()
	{
		// Placed at the spawn horizon in a random traffic lane; Range's int upper bound is
		// exclusive, so lane 0 is never chosen, and the unseeded Unity Random is used.
		PopulationGroup.create(base.gameObject, this.populateRel, this.lanes[ UnityEngine.Random.Range(1, this.lanes.Length )], GameMode.Instance.itemPrefabs.repair);
	}
	
	/// <summary>
	/// Moves planning marks, placed groups and lane state by the same shift so they stay in one
	/// coordinate frame; bounds are recomputed afterwards.
	/// </summary>
	public void Transport(Vector3 shift)
	{
		for (int i = 0; i < this.fill.Length; i++)
		{
			this.fill[i] -= shift.z;
		}
		for (int j = this.lanes.Length - 1; j >= 0; j--)
		{
			for (int k = 0; k < this.lanes[j].groups.Count; k++)
			{
				PopulationGroup group = this.lanes[j].groups[k];
				group.gameObject.transform.position -= shift;
			}
			this.lanes[j].advance(-shift.z);
		}
		this.refreshGroupBounds();
	}

	/// <summary>
	/// True in a night race once the tier's number of cars has been created.
	/// </summary>
	public bool AllCarsCreated()
	{
		return this.nightRace && this.carsSpawned >= GameMode.Instance.NumberOfCars();
	}

	public CarPhysics GetFirstEnemy()
	{
		// Returns the enemy with the greatest z; the list must not be empty, since index 0 is read
		// first.
		CarPhysics first = this.enemies[0];
		
		for(int i = 0; i < this.enemies.Count; i++)
		{
			if(this.enemies[i].trans.position.z > first.trans.position.z)
			{
				first = this.enemies[i];
			}
		}
		
		return first;
	}
	
	private void populateTrack()
	{
		// populate is measured in race distance and populateRel in local z, both 250 ahead;
		// lastPopulate keeps the previous value for the milestone range test.
		this.populate = GameMode.Instance.raceStats.distance + populateMax;
		this.populateRel = GameMode.Instance.CarPos.z + populateMax;
		this.refreshGroupBounds();
		
		this.generateTraffic();
		this.processCache();
		this.generateMilestone();
		if (!GameMode.Instance.nightRaceConfig.nightRace )
		{
			this.generateFriendRecord();
		}
		
		this.removeFarObjects();
		
		this.refreshGroupBounds();
		this.lastPopulate = this.populate;
	}
	
	private void generateTraffic()
	{
		float deltaTime = Time.deltaTime;
		// Lane 0 is skipped because it carries no moving traffic.
		for (int i = this.num_lanes - 1; i > 0; i--)
		{
			float laneAdvance = this.getTrafficSpeed(i) * deltaTime;
			this.fill[i] += laneAdvance;
			this.lanes[i].advance(laneAdvance);
		}
		// Plans route segments until the current lane is planned 1000 beyond the spawn horizon.
		while (this.fill[this.lane] < this.populateRel + 1000f)
		{
			// Time for a car at top speed to catch up to the planning mark moving at lane speed;
			// difficulty is read at race time plus this delay.
			float delay = (this.fill[this.lane] - GameMode.Instance.CarPos.z) / ( GameMode.Instance.car.topSpeed - this.getTrafficSpeed(this.lane));

			int currentTier = TierCalculator.GetTier(Profile.Instance.selectedPlayerCarTuning);
			
			SpawnManager.DifficultySetup[] diffSpecifier = this.difficlutyForClass;
			if(nightRace)
			{
				diffSpecifier = nightRaceDifficulty;
			}
			
			float difficulty = diffSpecifier[currentTier].difficultyAt.Evaluate(GameMode.Instance.raceStats.time + delay);
			float minHeadroom = Mathf.Lerp(diffSpecifier[currentTier].easyTrafficMinHeadroom, diffSpecifier[currentTier].hardTrafficMinHeadroom, difficulty);
			float maxHeadroom = Mathf.Lerp(diffSpecifier[currentTier].easyTrafficMaxHeadroom, diffSpecifier[currentTier].hardTrafficMaxHeadroom, difficulty);
			float laneChangeGap = Mathf.Lerp(diffSpecifier[currentTier].easyTrafficLaneChangeGap, diffSpecifier[currentTier].hardTrafficLaneChangeGap, difficulty);
			float leastHeadroom = laneChangeGap * 2f;
			
			int targetLane = this.playerRouteChangeLane();
			
			float headroom = RandomFloatRange.Next(this.random, minHeadroom, maxHeadroom);
			// The free stretch left after a segment is at least twice the lane-change gap.
			if (headroom < leastHeadroom)
			{
				headroom = leastHeadroom;
			}
			// End of the new segment in the target lane: the current lane's mark minus the gap,
			// converted to the same catch-up time. If that lands within a car length of the target
			// lane's own mark, it is pushed forward and the current lane's mark is moved to keep
			// the gap.
			float segmentEnd = this.convertLaneDist(this.lane, targetLane, this.fill[this.lane] - laneChangeGap);
			if (segmentEnd < this.fill[targetLane] + this.carlength)
			{
				segmentEnd = this.fill[targetLane] + this.carlength;

				this.fill[this.lane] = this.convertLaneDist(targetLane, this.lane, segmentEnd) + laneChangeGap;
			}

			// Difficulty is read separately at the segment's start and end, so car spacing can
			// change along the segment.
			float startDelay = (this.fill[targetLane] - GameMode.Instance.CarPos.z) / (GameMode.Instance.car.topSpeed - this.getTrafficSpeed(targetLane));
			
			float endDelay = (segmentEnd - GameMode.Instance.CarPos.z) / (GameMode.Instance.car.topSpeed - this.getTrafficSpeed(targetLane));
			

			difficulty = diffSpecifier[currentTier].difficultyAt.Evaluate(GameMode.Instance.raceStats.time + startDelay);
			float startMinSpace = Mathf.Lerp(diffSpecifier[currentTier].easyTrafficMinSpace, diffSpecifier[currentTier].hardTrafficMinSpace, difficulty);
			float startMaxSpace = Mathf.Lerp(diffSpecifier[currentTier].easyTrafficMaxSpace, diffSpecifier[currentTier].hardTrafficMaxSpace, difficulty);
			difficulty = diffSpecifier[currentTier].difficultyAt.Evaluate(GameMode.Instance.raceStats.time + endDelay);
			float endMinSpace = Mathf.Lerp(diffSpecifier[currentTier].easyTrafficMinSpace, diffSpecifier[currentTier].hardTrafficMinSpace, difficulty);
			float endMaxSpace = Mathf.Lerp(diffSpecifier[currentTier].easyTrafficMaxSpace, diffSpecifier[currentTier].hardTrafficMaxSpace, difficulty);
			
			this.addTrafficToLane(targetLane, this.fill[targetLane], segmentEnd, startMinSpace, startMaxSpace, endMinSpace, endMaxSpace);
			// Skips the headroom after the segment, leaving that stretch of the target lane
			// without cars before the route moves on.
			this.fill[targetLane] = segmentEnd + headroom;
			this.lane = targetLane;
		}
	}
	
	private int playerRouteChangeLane()
	{
		
		// Picks a random direction. From lane 2 a counter tracks repeated moves in one direction;
		// when it has reached laneChangeBoringLimit and the pick repeats that direction, the pick
		// is reversed and the counter reset.
		int direction = ((this.random.NextDouble() < 0.5) ? -1 : 1);
		if (this.lane == 2)
		{
			if (direction == Mathf.Sign(this.laneChangeNormalizer))
			{
				if (Mathf.Abs(this.laneChangeNormalizer) == laneChangeBoringLimit)
				{
					this.laneChangeNormalizer = 0;
					direction *= -1;
				}
			}
			else
			{
				this.laneChangeNormalizer = 0;
			}
			this.laneChangeNormalizer += direction;
		}
		int newLane = this.lane + direction;
		// Bounces off the edges, e.g. from lane 1 a move of -1 gives 0, which becomes 2; stepping
		// onto num_lanes gives num_lanes-2.
		if (newLane == 0)
		{
			newLane += 2;
		}
		else if (newLane == this.num_lanes)
		{
			newLane -= 2;
		}
		return newLane;
	}
	
	private void addCarSmart(int lane, float at)
	{
		int currentTier = TierCalculator.GetTier(Profile.Instance.selectedPlayerCarTuning);
		// In night races no more cars are created once the tier's limit is reached.
		if (this.nightRace && this.carsSpawned >= GameMode.Instance.nightRaceConfig.numberOfCars[currentTier])
		{
			return;
		}
		
		if (at < this.populateRel)
		{
			GameObject enemy;
			PopulationGroup.create(base.gameObject, at, this.lanes[lane], GameMode.Instance.itemPrefabs.opponent, out enemy);
			
			CarPhysics carPhysics = enemy.GetComponent<CarPhysics>();
			
			this.SetupEnemy(enemy, carPhysics);
			this.enemies.Add(carPhysics);
			this.carsSpawned++;
		}
		else
		{
			// Positions beyond the horizon are stored and spawned later by processCache.
			this.lanes[lane].cache.Add(at);
		}
	}
	
	private void processCache()
	{
		int currentTier = TierCalculator.GetTier(Profile.Instance.selectedPlayerCarTuning);
		if (this.nightRace && this.carsSpawned >= GameMode.Instance.nightRaceConfig.numberOfCars[currentTier])
		{
			return;
		}
		
		for (int i = this.num_lanes - 1; i > 0; i--)
		{
			// Releases at most the first cached position per lane per frame, and only once it is
			// inside the horizon and while a night race's limit allows another car.
			if (this.lanes[i].cache.Count > 0 && this.lanes[i].cache[0] < this.populateRel && !this.AllCarsCreated())
			{
				GameObject enemy;
				PopulationGroup.create(base.gameObject, this.lanes[i].cache[0], this.lanes[i], GameMode.Instance.itemPrefabs.opponent, out enemy);
				
				CarPhysics carPhysics = enemy.GetComponent<CarPhysics>();
				
				this.SetupEnemy(enemy, carPhysics);
				this.enemies.Add(carPhysics);
				this.carsSpawned++;
				this.lanes[i].cache.RemoveAt(0);
			}
		}
	}
	
	private void SetupEnemy(GameObject enemy, CarPhysics carPhysics)
	{
		CarPaint carPaint = enemy.GetComponent<CarPaint>();
		
		bool blackCar = false;
		GameMode.BlackCarConfiguration blackCarConfig = GameMode.Instance.GetBlackCarConfig();
		if(blackCarConfig != null)
		{
			if(nightRace)
			{
				blackCar = false;
			}
			else
			{
				// A black car appears with odds of 1 in blackCarRatio or when
				// CreateBlackCarEndDistance says so, and only if none exists; night races never
				// get one.
				blackCar = (this.random.Next(1, blackCarConfig.blackCarRatio + 1) == 1 || blackCarConfig.CreateBlackCarEndDistance()) && !blackCarConfig.ExistsBlackCar;
			}
		}
		
		if(blackCar)
		{
			carPaint.RemoveRaceNumber();
			carPaint.SetColor(this.classes.colors[0], blackCar);
			carPhysics.blackCar = true;
			blackCarConfig.ExistsBlackCar = true;
			blackCarConfig.GenerateNewSection();
			Logger.Log ("Black Car created");
		}
		else
		{
			// Random.Next's upper bound is exclusive, so race numbers run 0 to 98 and normal
			// colours start at index 1, leaving colors[0] to the black car.
			carPaint.SetRaceNumber(this.random.Next(0, 99));
			carPaint.SetColor(this.classes.colors[this.random.Next(1, this.classes.colors.Count)], blackCar);
			carPaint.SetVinyl(this.random.Next(0, GameMode.Instance.vinyls.Count));
		}
	}
	
	/// <summary>
	/// Fills [begin, end] with cars whose spacing is interpolated from the gap range at begin to
	/// the gap range at end. Gaps are at least carlength+1. If there is room, one car is reserved
	/// exactly at the shrunk end, e.g. begin 100, end 160 and mingap1 10 give cars from 102.625,
	/// the loop stopping at 147.375 and a final car at 157.375.
	/// </summary>
	private void addTrafficToLane(int lane, float begin, float end, float mingap0, float maxgap0, float mingap1, float maxgap1)
	{
		float origin = begin;
		float length = end - begin;
		begin += this.carlength / 2f;
		end -= this.carlength / 2f;
		mingap0 = Mathf.Max(mingap0, this.carlength + 1f);
		maxgap0 = Mathf.Max(maxgap0, mingap0);
		mingap1 = Mathf.Max(mingap1, this.carlength + 1f);
		maxgap1 = Mathf.Max(maxgap1, mingap1);
		float lastCar = 0f;
		if (begin <= end - mingap1)
		{
			lastCar = end;
			end -= mingap1;
		}
		while (begin <= end)
		{
			// Fraction along the original unshrunk range, used to blend the two gap ranges.
			float t = (begin - origin) / length;
			float gap = RandomFloatRange.Next(this.random, Mathf.Lerp(mingap0, mingap1, t), Mathf.Lerp(maxgap0, maxgap1, t));
			this.addCarSmart(lane, begin);
			begin += gap;
		}
		if (lastCar > 0f)
		{
			this.addCarSmart(lane, lastCar);
		}
	}
	
	/// <summary>
	/// Maps a position in one lane to the position in another lane reached at the same catch-up
	/// time, e.g. car z 0, top speed 50, from-lane speed 30, dist 100 gives a time of 5, and a
	/// to-lane speed of 40 gives 50.
	/// </summary>
	private float convertLaneDist(int fromLane, int toLane, float dist)
	{
		float zpos = GameMode.Instance.CarPos.z;
		float speed = GameMode.Instance.car.topSpeed;
		float time = (dist - zpos) / (speed - this.getTrafficSpeed(fromLane));
		return zpos + time * (speed - this.getTrafficSpeed(toLane));
	}
	
	public float getTrafficSpeed(int lane)
	{
		return this.laneSpeed[lane];
	}
	
	private void generateMilestone()
	{
		if(nightRace)
		{
			return;
		}
		
		if (this.isMilestone(this.lastPopulate, this.populate))
		{
			this.createMilestone(this.populateRel);
		}
	}
	
	private void generateFriendRecord()
	{
		// Friend markers are only placed while the race is in its ingame state.
		if (GameMode.Instance.state != GameMode.eState.ingame)
		{
			return;
		}
		
		int currentTier = TierCalculator.GetTier(Profile.Instance.selectedPlayerCarTuning);
		
		this.friend_record.GetRecords(GameMode.Instance.raceStats.distance, GameMode.Instance.raceStats.distance + 1000f, ref this.records, currentTier);
		
		for (int i = 0; i < this.records.Count; i++)
		{
			
			// Converts the record to local z, e.g. value/YARD 1500 at distance 1200 with the car
			// at z 40 gives 340.
			float at = this.records[i].value / GameMode.YARD - GameMode.Instance.raceStats.distance + GameMode.Instance.CarPos.z;
			PopulationGroup marker = PopulationGroup.create(base.gameObject, at, this.lanes[0], GameMode.Instance.itemPrefabs.friend);
			Texture2D photo = this.records[i].friend.photoData;
			string name = this.records[i].friend.name;
			Logger.Log("Friend record most lett kitéve: " + at);
			marker.SetFriendData(photo, name, records[i].value);
		}
	}
	
	private void removeFarObjects()
	{
		for (int i = this.lanes.Length - 1; i >= 0; i--)
		{
			this.removeFarObjectsBehind(this.lanes[i]);
		}
	}
	
	private void removeFarObjectsBehind(Lane lane)
	{
		// Removes at most one object per lane per frame, the lane's rearmost member, once it is
		// over 200 behind the car; it leaves the enemies list before being destroyed.
		float distance = lane.superMin - GameMode.Instance.CarPos.z;
		if (distance < killMin && lane.superMinMember != null)
		{
			enemies.Remove(lane.superMinMember.gameObject.GetComponent<CarPhysics>());
			UnityEngine.Object.Destroy(lane.superMinMember.gameObject);
		}
	}
}
