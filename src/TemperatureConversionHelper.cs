/*
 * Converts temperatures among Celsius, Kelvin and Fahrenheit. ConvertTemperature picks a
 * conversion method from the source and target units. The two Kelvin–Fahrenheit conversions chain
 * the Celsius-based ones, so there are only four formulas and the 273.15 offset lives in a single
 * constant.
 */
#region Imports

using System;

#endregion

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper
{
    public static class TemperatureConversionHelper
    {
        public const double CelciusInKelvin = 273.15;


        public static double ConvertTemperature(double temperature,TemperatureUnit fromUnit, TemperatureUnit toUnit)
        {
            switch (fromUnit)
            {
                case TemperatureUnit.Celcius:
                    if (toUnit == TemperatureUnit.Fahrenheit)
                    {
                        return ConvertCelciusToFahrenheit(temperature);
                    }
                    else if (toUnit == TemperatureUnit.Kelvin)
                    {
                        return ConvertCelciusToKelvin(temperature);
                    }
                    break;
                case TemperatureUnit.Kelvin:
                    if (toUnit == TemperatureUnit.Celcius)
                    {
                        return ConvertKelvinToCelcius(temperature);
                    }
                    else if (toUnit == TemperatureUnit.Fahrenheit)
                    {
                        return ConvertKelvinToFahrenheit(temperature);
                    }
                    break;
                case TemperatureUnit.Fahrenheit:
                    if (toUnit == TemperatureUnit.Celcius)
                    {
                        return ConvertFahrenheitToCelcius(temperature);
                    }
                    else if (toUnit == TemperatureUnit.Kelvin)
                    {
                        return ConvertFahrenheitToKelvin(temperature);
                    }
                    break;
            }
            // Reached when both units are the same or no case matches. Only this path rounds, to
            // two decimals: 21.456 Celsius to Celsius gives 21.46, while converted results come
            // back unrounded.
            return Math.Round(temperature, 2);
        }
        
        public static double ConvertKelvinToCelcius(double kelvin)
        {
            return kelvin - CelciusInKelvin;
        }

        public static double ConvertCelciusToKelvin(double celcius)
        {
            return celcius + CelciusInKelvin;
        }

        public static double ConvertFahrenheitToCelcius(double fahrenheit)
        {
            // Subtracts before scaling: 212 F gives 180*5/9 = 100 C.
            return (fahrenheit - 32)*5/9;
        }

        public static double ConvertCelciusToFahrenheit(double celcius)
        {
            // Scales, then adds the offset: 100 C gives 180 + 32 = 212 F.
            return celcius*9/5 + 32;
        }

        public static double ConvertKelvinToFahrenheit(double kelvin)
        {
            // Goes through Celsius: 373.15 K gives 100 C, then 212 F.
            return ConvertCelciusToFahrenheit(ConvertKelvinToCelcius(kelvin));
        }

        public static double ConvertFahrenheitToKelvin(double fahrenheit)
        {
            return ConvertCelciusToKelvin(ConvertFahrenheitToCelcius(fahrenheit));
        }


    }
}
