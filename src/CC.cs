/*
 * Holds game-wide constants and static lookup tables: the scene name pattern, per-city star
 * thresholds, race counts and names, and the car catalogue with unlock stars and prices. The three
 * city arrays share one index, so the same value picks a city's threshold, race count and name.
 * CARS_TOTAL_COUNT is read from CARS when the class is first initialized.
 */
using UnityEngine;


public abstract class CC
{
	#region debug globals

	public const bool DEBUG_MESSAGES = true;

	public const int MAX_NUMBER_OF_CITIES = 4;
	public const int MAX_NUMBER_OF_RACES = 10;

	public const int MAX_NUMBER_OF_EARNED_STARS_PER_RACE = 3;

	/// <summary>
	/// Folded at compile time to 50000.
	/// </summary>
	public const int PLAYER_START_MONEY = 50 * 1000; // magic

	#endregion

	#region scene names 

	public const string SCENE_NAME_MainMenu = "Scene_MainMenu";

	/// <summary>
	/// Format pattern taking a city id and a race number, each zero-padded to two digits; for
	/// example, city 1 and race 3 give "Scene01_03".
	/// </summary>
	public const string SCENE_NAME_CityRace = "Scene{0:D2}_{1:D2}"; //城市id,比赛编号id

	#endregion

	#region cities

	/// <summary>
	/// C# requires each initializer here to hold exactly MAX_NUMBER_OF_CITIES values, so changing
	/// that constant means editing all three arrays. The first city needs zero stars.
	/// </summary>
	public static int[] STARS_TO_OPEN_CITY = new int[MAX_NUMBER_OF_CITIES]{0,15,40,100};
	//关联city 的比赛数量
	public static int[] NUMBER_OF_RACES_IN_THE_CITY = new int[MAX_NUMBER_OF_CITIES]{10,6,1,10};
	//关联city 的名称
	public static string[] CITY_NAMES = new string[MAX_NUMBER_OF_CITIES]{"Miass","Chelyabinsk","Ekaterinburg","Coming soon"};


	#endregion

	#region cars	

	public const int DEFAULT_CARS_INDEX = 0;

	public class CarData
	{
		public string title;
		public int starsToUnlock;
		public int price;
		public CarData(string carTitle, int stars, int carPrice)
		{
			title = carTitle;
			starsToUnlock = stars;
			price = carPrice;
		}	

		public override string ToString() {
			// A negative price returns only the title; otherwise "Audi A4" with 0 stars and 10000
			// gives "Audi A4  #0  $10000".
			return price < 0
					? title.ToString()
					: string.Format("{0}  #{1}  ${2}", title, starsToUnlock, price);
		}

	}


	//关联data 汽车名称,星星解锁数量,金钱
	public static CarData[] CARS = new CarData[]{
		new CarData("Audi A4",       0,   10000),
		new CarData("Toyota Corolla",1,   11000),
		new CarData("Mercedes-Benz CLS",3,12000),
		new CarData("Volkswagen Passat",6,13000),
		new CarData("Honda Accord",     9,14000),
		new CarData("Scirocco R",   11,      20000),
		new CarData("Nissan Altima C",13,    22000),
		new CarData("Honda Accord C",16,     25000),
		new CarData("Mercedes CL AMG",19,    30000),
		new CarData( "Ford Mustang GT", 21,   35000),
		new CarData( "Ford Mustang Sh", 23,   39000),
		new CarData( "Maserati GT",     26,   42000),
		new CarData("Camaro SS",        29,   45000),
		new CarData("Tesla Roadster",   31,   48000),
		new CarData( "Noble M600",       33,  55000),
		new CarData("Chevrolet Cor",   36,    57000),
		new CarData("Mercedes SLS",     39,   58000),
		new CarData("AstonMartin 77",   41,   62000),
		new CarData("AstonMartin V12",  43,   69000),
		new CarData("Audi R8 GT",       46,   72000),
		new CarData("Bugatti Veyron",   49,   76000),
		new CarData("Ferrari 458",      51,   80000),
		new CarData("Lexus LFA",        53,   85000),
		new CarData("McLaren MP4-12",    56,  88000),
		new CarData("Nissan GT-R",       59,  89000),
		new CarData("Pagani ZondaR",     61,  93000),
		new CarData("Porsche 911GT 3",   63,  97000),
		new CarData("Lambor Reventon",   66,  103000),
		new CarData("Spyker C8",         69,  140000),
		new CarData("Wiesmann MF5",   71,   190000)
	};

	/// <summary>
	/// Static initializers run in textual order, so CARS is already built; this gives 30 for the
	/// list above.
	/// </summary>
	public static int CARS_TOTAL_COUNT = CARS.Length;

	#endregion
}
