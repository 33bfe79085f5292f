using UnityEngine;
using System.Collections;
using Edelweiss.Coroutine;

/// <summary>
/// Seats the day's customers. From the start of service (onStartSpawnE) until closing time it seats
/// a customer from customerPrefabs in a free seat every spawnDelay seconds, less the lucky cat's
/// powerupRespawn; the guest the day's newspaper announces comes first. A two-seat guest takes two
/// adjacent free seats. A seat is free again when its customer leaves (onRemoveCustomerE). After
/// closing time nobody is seated, and once every seat is free the restaurant is empty.
/// </summary>
public class CustomerSpawner : MonoBehaviour
{
	public CustomerSeat[] seats;
	public GameObject[] customerPrefabs;
	public GameObject newspaperCustomer;
	public float spawnDelay = 6.0f;

	private bool isSpawning;
	private bool isClosing;

	void OnEnable()
	{
		EventsManager.onStartSpawnE += OnStartSpawn;
		EventsManager.onRemoveCustomerE += OnRemoveCustomer;
		EventsManager.onClosingTimeE += OnClosingTime;
	}

	void OnDisable()
	{
		EventsManager.onStartSpawnE -= OnStartSpawn;
		EventsManager.onRemoveCustomerE -= OnRemoveCustomer;
		EventsManager.onClosingTimeE -= OnClosingTime;
		isSpawning = false;
	}

	void OnStartSpawn()
	{
		isSpawning = true;
		this.StartSafeCoroutine(SpawnCustomers());
	}

	IEnumerator SpawnCustomers()
	{
		if (newspaperCustomer != null)
		{
			SeatCustomer(newspaperCustomer);
			yield return new WaitForSeconds(SpawnInterval());
		}

		while (isSpawning)
		{
			SeatCustomer(customerPrefabs[Random.Range(0, customerPrefabs.Length)]);
			yield return new WaitForSeconds(SpawnInterval());
		}
	}

	float SpawnInterval()
	{
		return spawnDelay - LevelController.Instance.powerupRespawn;
	}

	GameObject SeatCustomer(GameObject prefab)
	{
		if (!isSpawning || prefab == null)
		{
			return null;
		}

		bool twoSeats = prefab.GetComponent<Sumo>() != null || prefab.GetComponent<KimJongUn>() != null;
		int free = 0;
		int[] candidates = new int[seats.Length];

		for (int i = 0; i < seats.Length; i++)
		{
			if (seats[i].customerInSeat == 0 && (!twoSeats || (i + 1 < seats.Length && seats[i + 1].customerInSeat == 0)))
			{
				candidates[free++] = i;
			}
		}

		if (free == 0)
		{
			return null;
		}

		CustomerSeat seat = seats[candidates[Random.Range(0, free)]];
		Vector3 pos = seat.transform.position;
		CustomerSeat extraSeat = null;

		if (twoSeats)
		{
			extraSeat = seats[System.Array.IndexOf(seats, seat) + 1];
			pos = (pos + extraSeat.transform.position) / 2;
			extraSeat.customerInSeat = 1;
		}
		seat.customerInSeat = 1;

		GameObject customerObj = Instantiate(prefab, pos, seat.transform.rotation) as GameObject;
		CustomerController customer = customerObj.GetComponent<CustomerController>();
		customer.theSeat = seat.gameObject;
		customer.seatNumber = seat.seatNumber;

		if (extraSeat != null)
		{
			customer.extraSumoSeat = extraSeat.gameObject;
			customer.secondSeat = extraSeat.seatNumber;
		}

		// The idol's bodyguards and the star's cameramen come with her, each told whom it follows.
		Idol idol = customerObj.GetComponent<Idol>();
		if (idol != null)
		{
			idol.bodyguard1 = SeatCompanion(idol.bodyguard1, customerObj);
			idol.bodyguard2 = SeatCompanion(idol.bodyguard2, customerObj);
		}
		Kardashian star = customerObj.GetComponent<Kardashian>();
		if (star != null)
		{
			star.cameraman1 = SeatCompanion(star.cameraman1, customerObj);
			star.cameraman2 = SeatCompanion(star.cameraman2, customerObj);
		}
		return customerObj;
	}

	GameObject SeatCompanion(GameObject prefab, GameObject followed)
	{
		GameObject companion = SeatCustomer(prefab);
		if (companion != null && companion.GetComponent<Bodyguard>() != null) companion.GetComponent<Bodyguard>().idol = followed;
		if (companion != null && companion.GetComponent<Cameraman>() != null) companion.GetComponent<Cameraman>().idol = followed;
		return companion;
	}

	void OnRemoveCustomer(int seatNumber)
	{
		for (int i = 0; i < seats.Length; i++)
		{
			if (seats[i].seatNumber == seatNumber)
			{
				seats[i].customerInSeat = 0;
			}
		}

		CheckEmpty();
	}

	void OnClosingTime()
	{
		isSpawning = false;
		isClosing = true;
		CheckEmpty();
	}

	void CheckEmpty()
	{
		if (!isClosing)
		{
			return;
		}

		for (int i = 0; i < seats.Length; i++)
		{
			if (seats[i].customerInSeat != 0)
			{
				return;
			}
		}

		LevelController.Instance.restaurantIsEmpty = true;
	}
}
