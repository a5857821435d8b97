/*
 * Shows the agent's saved statistics. Start translates the labels and reads totals, name, rank,
 * medals and gums from saved data. It also derives the average hours per case. Back returns to the
 * play menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Profile : MonoBehaviour
{
	public Text txtTotalCases;
	public Text txtSolvedCases;
	public Text txtPrizes;
	public Text txtTotalTime;
	public Text txtAverageTime;

	public Text txtGoldMedals;
	public Text txtSilverMedals;
	public Text txtBronzeMedals;
    public Text txtGums;

    public Text txtTotalCasesName;
	public Text txtSolvedCasesName;
	public Text txtPrizesName;
	public Text txtTotalTimeName;
	public Text txtAverageTimeName;	
	public Text txtName;
	public Text txtRank;

	public Text txtTitle;
	public Text txtMedals;

	void Start()
	{
		txtTitle.text = Language.GetString("report_title").ToUpper();
		txtTotalCasesName.text = Language.GetString("report_total_cases");
		txtSolvedCasesName.text = Language.GetString("report_solved_cases");
		txtTotalTimeName.text = Language.GetString("report_total_time");
		txtAverageTimeName.text = Language.GetString("report_average_time");
		txtMedals.text = Language.GetString("medals").ToUpper();

		// Stays 0 when no cases have been played, which avoids dividing by zero.
		int hoursByCase = 0;

		int total_cases = SaveDataEngine.GetTotalCases();
		int total_time = SaveDataEngine.GetTotalTime();

		if (total_cases > 0)
		{
			// Integer division, so the average is truncated: 10 hours over 3 cases gives 3.
			hoursByCase = total_time / total_cases;
		}

		txtName.text = SaveDataEngine.GetAgentName();
		txtRank.text = SaveDataEngine.GetAgentRankString();
		txtTotalCases.text = total_cases.ToString();
		txtSolvedCases.text = SaveDataEngine.GetSolvedCases().ToString();
		// Total time is stored in whole hours and shown with the localized hour symbol.
		txtTotalTime.text = total_time.ToString() + Language.GetString("hour_symbol");
		txtAverageTime.text = hoursByCase.ToString() + Language.GetString("hours_by_case");

		txtGoldMedals.text = SaveDataEngine.GetGoldMedals().ToString();
		txtSilverMedals.text = SaveDataEngine.GetSilverMedals().ToString();
		txtBronzeMedals.text = SaveDataEngine.GetBronzeMedals().ToString();
        txtGums.text = SaveDataEngine.GetCherryGums().ToString();
	}

	public void Back()
	{
		SceneManager.LoadScene("play_menu");
	}
}
