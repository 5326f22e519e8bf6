namespace Dorvira.Localization
{
    /// <summary>
    /// Picks the Russian plural form for a count. The three forms are for numbers like 1, 2 and 5.
    /// </summary>
    public static class Pluralizer
    {
        /// <summary>
        /// Пример вызова:
        /// Pluralizer.Pluralize(n, "объявление", "объявления", "объявлений")
        /// </summary>
        /// <param name="number">Число, в зависимости от которого подбирается нужная строка.</param>
        /// <param name="firstForm">Строка, которая выбирается, если число оканчивается на 1.</param>
        /// <param name="secondForm">Строка, которая выбирается, если число оканчивается на 2, 3 или 4.</param>
        /// <param name="thirdForm">Строка, которая выбирается, если число оканчивается на 0, 5, 6, 7, 8 или 9.</param>
        /// <returns>Строка, состоящая из числа, пробела
        /// и определённой в зависимости от правил русского языка формы слова.</returns>
        public static string Pluralize(int number, string firstForm, string secondForm, string thirdForm)
        {
            // The number is printed with the current culture's formatting before the word.
            return string.Format("{0} {1}", number, ChooseWordPluralForm(number, firstForm, secondForm, thirdForm));
        }

        /// <summary>
        /// Использование напрямую не рекомендуется!
        /// Универсальная функция выбирает и возвращает одну строку из трех, в зависимости от переданного числа.
        /// </summary>
        /// <param name="number">Число, в зависимости от которого подбирается нужная строка.</param>
        /// <param name="firstForm">Строка, которая выбирается, если число оканчивается на 1.</param>
        /// <param name="secondForm">Строка, которая выбирается, если число оканчивается на 2, 3 или 4.</param>
        /// <param name="thirdForm">Строка, которая выбирается, если число оканчивается на 0, 5, 6, 7, 8 или 9.</param>
        /// <returns>Одна из трех переданных строк, в зависимости от правил русского языка.</returns>
        public static string ChooseWordPluralForm(int number, string firstForm, string secondForm, string thirdForm)
        {
            // 11 is excluded, so 1, 21 and 101 take the first form while 11 and 111 take the
            // third.
            if (number % 10 == 1 && number % 100 != 11)
            {
                return firstForm;
            }

            // Numbers 12 to 14 within each hundred fall through to the third form: 22 takes the
            // second form, but 112 takes the third.
            if (number % 10 >= 2 && number % 10 <= 4)
            {
                // In C# the remainder of a negative number is negative or zero, so every negative
                // number gets the third form, including -1.
                if (number % 100 < 10 || number % 100 >= 20)
                {
                    return secondForm;
                }
            }

            return thirdForm;
        }
    }
}
