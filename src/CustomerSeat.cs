/*
 * Tracks, for one seat, whether a yakuza, monk, sumo or idol customer is adjacent, using enter and
 * exit events broadcast to every seat. Each type keeps a counter, so its flag clears only when the
 * last matching neighbour leaves. The sumo takes two seats, so its neighbours are `firstSeat - 1`
 * and `secondSeat + 1`. Idol events carry no seat and so affect every seat.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;

public class CustomerSeat : MonoBehaviour
{
	public int seatNumber = 0;
	public bool yakuzaIsNear = false;
	public bool monkIsNear = false;
	public bool sumoIsNear = false;
	public bool idolIsNear = false;
	public int bowlInSeat = 0;
	public int customerInSeat = 0;

	private int yakuzaCount = 0;
	private int monkCount = 0;
	private int sumoCount = 0;
	private int idolCount = 0;

	void OnEnable()
	{
		EventsManager.onYakuzaEnterE += OnYakuzaEnter;
		EventsManager.onYakuzaExitE += OnYakuzaExit;
		EventsManager.onMonkEnterE += OnMonkEnter;
		EventsManager.onMonkExitE += OnMonkExit;
		EventsManager.onSumoEnterE += OnSumoEnter;
		EventsManager.onSumoExitE += OnSumoExit;
		EventsManager.onIdolEnterE += OnIdolEnter;
		EventsManager.onIdolExitE += OnIdolExit;
	}

	void OnDisable()
	{
		EventsManager.onYakuzaEnterE -= OnYakuzaEnter;
		EventsManager.onYakuzaExitE -= OnYakuzaExit;
		EventsManager.onMonkEnterE -= OnMonkEnter;
		EventsManager.onMonkExitE -= OnMonkExit;
		EventsManager.onSumoEnterE -= OnSumoEnter;
		EventsManager.onSumoExitE -= OnSumoExit;
		EventsManager.onIdolEnterE -= OnIdolEnter;
		EventsManager.onIdolExitE -= OnIdolExit;
	}

	/// <summary>
	/// A yakuza in seat 3 counts for seats 2 and 4 only.
	/// </summary>
	void OnYakuzaEnter(int yakuzaSeat)
	{
		if(seatNumber == yakuzaSeat - 1 || seatNumber == yakuzaSeat + 1)
		{
			++yakuzaCount;
			yakuzaIsNear = true;
		}
	}

	/// <summary>
	/// The zero check runs even when this seat is not adjacent, so the flag always follows the
	/// count.
	/// </summary>
	void OnYakuzaExit(int yakuzaSeat)
	{
		if(seatNumber == yakuzaSeat - 1 || seatNumber == yakuzaSeat + 1)
		{
			--yakuzaCount;
		}

		if(yakuzaCount == 0)
		{
			yakuzaIsNear = false;
		}
	}

	void OnMonkEnter(int monkSeat)
	{
		if(seatNumber == monkSeat - 1 || seatNumber == monkSeat + 1)
		{
			++monkCount;
			monkIsNear = true;
		}
	}

	void OnMonkExit(int monkSeat)
	{
		if(seatNumber == monkSeat - 1 || seatNumber == monkSeat + 1)
		{
			--monkCount;
		}

		if(monkCount == 0)
		{
			monkIsNear = false;
		}
	}

	/// <summary>
	/// A sumo in seats 4 and 5 counts for seats 3 and 6.
	/// </summary>
	void OnSumoEnter(int firstSeat, int secondSeat)
	{
		if(seatNumber == firstSeat - 1 || seatNumber == secondSeat + 1)
		{
			++sumoCount;
			sumoIsNear = true;
		}
	}

	void OnSumoExit(int firstSeat, int secondSeat)
	{
		if(seatNumber == firstSeat - 1 || seatNumber == secondSeat + 1)
		{
			--sumoCount;
		}

		if(sumoCount == 0)
		{
			sumoIsNear = false;
		}
	}

	/// <summary>
	/// With no seat number, every seat counts each idol.
	/// </summary>
	void OnIdolEnter()
	{
		++idolCount;
		idolIsNear = true;
	}

	void OnIdolExit()
	{
		--idolCount;

		if(idolCount == 0)
		{
			idolIsNear = false;
		}
	}
}
