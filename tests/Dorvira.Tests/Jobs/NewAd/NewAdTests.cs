using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Media.Imaging;
using Dorvira.AppServices;
using Dorvira.AppServices.DataModels.Parameters;
using Dorvira.AppServices.Tombstoning.DTO;
using Dorvira.AppServices.ViewModels.Pages;
using Dorvira.AppServices.ViewModels.Pages.AdDetails;
using Dorvira.AppServices.ViewModels.Pages.MainPanorama;
using Dorvira.Core;
using Dorvira.Example;
using Dorvira.Tests.DataProvider;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using Xunit;

namespace Dorvira.Tests.Jobs.NewAd
{
    public class NewAdTests : JobTestBase
    {
        public NewAdTests(DorviraApiFixture api) : base(api)
        {
        }

        [Fact]
        public void A_new_user_posts_an_ad_with_photos_and_sees_its_details()
        {
            var host = LaunchIn("50", "5001");
            // The email decides which page follows submission: this one leads to the password page
            // for a new account.
            var form = OpenForm(host, "petr@example.org", "2", "21");
            // Filled from the saved LastEnteredName.
            Assert.Equal("Пётр", form.Name);
            Choose(form, "deal", "rent");
            Choose(form, "term", "long");
            Choose(form, "rooms", "2");
            // Checked after the choices, which set the price title and the photo limit.
            Assert.Equal("Аренда", form.PriceTitle);
            Assert.Equal(8, form.MaxNumberOfPhotos);
            var large = new MemoryStream();
            using (var picture = new Image<Rgb24>(1200, 900))
            {
                // A seeded Random makes the same pixels, and so the same file, on each run.
                var random = new Random(1);
                picture.ProcessPixelRows(rows =>
                {
                    for (var y = 0; y < rows.Height; y++)
                        foreach (ref var pixel in rows.GetRowSpan(y))
                            pixel = new Rgb24((byte) random.Next(256), (byte) y, 0);
                });
                picture.SaveAsJpeg(large);
            }
            // A 2000-byte file that declares 320 by 240 pixels.
            form.PhotoDataModel.PhotoSelected(new EventArgs<Stream>(new MemoryStream(Jpeg(320, 240, 2000))));
            form.PhotoDataModel.PhotoSelected(new EventArgs<Stream>(new MemoryStream(large.ToArray())));
            // Waits until submission is allowed and every image has an Id, so both uploads are
            // done.
            host.WaitForPage<NewAdPageViewModel>(vm => vm.CanProceedWithAdSubmission && vm.PhotoDataModel.Images.All(i => i.Id != null));
            // The large one is scaled down to 640 pixels by PictureDecoder, the small one is kept.
            Assert.IsType<BitmapImage>(form.PhotoDataModel.Images[0].ImageSource);
            Assert.IsType<WriteableBitmap>(form.PhotoDataModel.Images[1].ImageSource);
            form.AdTitle = "Двушка у метро";
            form.Description = "Без комиссии";
            // Blocks until the submission task ends, so the next wait starts after it.
            form.ProceedWithAdSubmission().Wait();

            var passwordPage = host.WaitForPage<AdPasswordPageViewModel>(vm => vm.SubmissionData != null);
            // The chained assignment puts "qwerty" in both fields, as a new account needs.
            passwordPage.Password = passwordPage.PasswordAgain = "qwerty";
            passwordPage.CreateAd();

            var details = host.WaitForPage<AdDetailsPivotViewModel>(vm => vm.IsLoaded);
            var ad = Api.DataProvider.GetAdDetails(details.Id, false).Result;
            Assert.Equal("Двушка у метро", ad.Title);
            var uploaded = new HttpClient().GetByteArrayAsync(ad.Images[1].BigImageUri).Result;
            Assert.Equal(new byte[] { 0xFF, 0xD9 }, uploaded.Skip(uploaded.Length - 2));
            // 1200 by 900 scaled to 640 wide keeps the ratio: 900 × 640 / 1200 = 480 high.
            Assert.Equal(new[] { 640, 480 }, new[] { Image.Identify(uploaded).Width, Image.Identify(uploaded).Height });
            // Posting also records the new ad's id in MyAds storage.
            Assert.Contains(host.Container.ResolveNamed<IGenericStorage<Ad>>("MyAds").Items, a => a.Id == details.Id);
        }

        [Fact]
        public void A_registered_user_recovers_the_password_and_logs_in_after_a_wrong_one()
        {
            var host = LaunchIn("50", "5001");
            var form = OpenForm(host, "ivan@example.org", "3", "31");
            form.AdTitle = "Nokia 3310";
            form.Description = "Как новый";
            form.ProceedWithAdSubmission().Wait();

            // This email belongs to a known account, so the login page is shown instead of the
            // new-account page.
            var login = host.WaitForPage<AdPasswordLoginPageViewModel>(vm => vm.SubmissionData != null);
            // Recovery and the wrong password each show a message; waiting for its text keeps the
            // steps in order.
            login.RecoverPassword();
            WaitForMessage("восстановления пароля");
            login.Password = "wrong";
            login.CreateAd();
            WaitForMessage("ошибка авторизации");
            login.Password = "secret";
            login.CreateAd();

            var details = host.WaitForPage<AdDetailsPivotViewModel>(vm => vm.IsLoaded);
            Assert.Equal("Nokia 3310", Api.DataProvider.GetAdDetails(details.Id, false).Result.Title);
        }

        [Fact]
        public void A_reply_of_400_is_shown_per_parameter()
        {
            var host = LaunchIn("50", "5001");
            var form = OpenForm(host, "anna@example.org", "1", "11");
            Choose(form, "brand", "lada");
            ((ParameterEditDataModel) form.Parameters.Single(p => p.Id == "year")).TextValue = "давно";
            form.ProceedWithAdSubmission().Wait();
            var passwordPage = host.WaitForPage<AdPasswordPageViewModel>(vm => vm.SubmissionData != null);
            passwordPage.Password = passwordPage.PasswordAgain = "qwerty";
            passwordPage.CreateAd();

            var message = WaitForMessage("возникли следующие ошибки");
            Assert.Contains("\"Год выпуска\" - Должно быть числом", message);
            Assert.Contains("Введите описание", message);
        }

        [Theory]
        [InlineData(null, null, "Выберите категорию и подкатегорию|Придумайте название|Укажите ваш город|выберите категорию и подкатегорию для добавления фотографий")]
        [InlineData("1", "11", "Укажите \"Марка\"|Укажите \"Год выпуска\"|Укажите ваш город")]
        public void The_form_lists_in_one_message_what_is_missing(string category, string subcategory, string missing)
        {
            // With no city, the location is the whole country, so the form reports the city as
            // missing.
            var host = LaunchIn("50", null);
            var form = OpenForm(host, null, category, subcategory);
            form.ProceedWithAdSubmission().Wait();

            // Exactly one message: every missing field is listed together.
            var message = Assert.Single(MessageBox.Shown);
            Assert.All(missing.Split('|'), m => Assert.Contains(m, message));
            // With no category the message asks for a title; with category 1 and subcategory 11 it
            // must not.
            Assert.Equal(subcategory != "11", message.Contains("название"));
            // With email null, OpenForm saves no contacts, so name, email and phone are reported
            // in both cases.
            Assert.All(new[] { "указать имя", "правильный Email", "номер телефона" }, m => Assert.Contains(m, message));
            // The form stays on show: the same instance is still the current page.
            Assert.Same(form, host.WaitForPage<NewAdPageViewModel>(vm => true));
        }

        [Theory]
        [InlineData("abcde", "abcde", true, true)]
        [InlineData("abcd", "abcd", false, false)]
        [InlineData("abcde", "abcdf", false, true)]
        [InlineData("     ", "     ", false, false)]
        public void A_password_has_five_characters_and_a_new_one_is_typed_twice(string password, string again, bool newAllowed, bool loginAllowed)
        {
            // Built with null services; only the CanCreateAd rules run. "abcd" fails both checks
            // for having four characters; "abcde" with "abcdf" fails only the new account, since
            // the two differ; five spaces fail both, so blanks don't count.
            var newUser = new AdPasswordPageViewModel(null, null, null, null, null, null) { Password = password, PasswordAgain = again };
            var user = new AdPasswordLoginPageViewModel(null, null, null, null, null, null, null) { Password = password };

            Assert.Equal(newAllowed, newUser.CanCreateAd);
            Assert.Equal(loginAllowed, user.CanCreateAd);
        }

        /// <summary>
        /// Opens the form from the dashboard, the contacts saved as from a last submission, and picks the
        /// category, waiting for its parameters.
        /// </summary>
        private static NewAdPageViewModel OpenForm(AppHost host, string email, string category, string subcategory)
        {
            var settings = host.Container.Resolve<ISettings>();
            // With email null no contacts are saved, so none are prefilled.
            if (email != null)
            {
                settings.LastEnteredName = "Пётр";
                settings.LastEnteredPhone = "+7 900 123-45-67";
                settings.LastEnteredEmail = email;
            }

            host.WaitForPage<MainPanoramaViewModel>(vm => vm.IsLoaded).DashboardViewModel.CreateNewAd();
            var form = host.WaitForPage<NewAdPageViewModel>(vm => vm.IsLoaded);
            if (category != null)
            {
                form.CategoryInfo.SelectCategory(category);
                form.CategoryInfo.SelectSubCategory(subcategory);
                // Waits for IsInitializedAndLoaded after the subcategory is chosen, before
                // Parameters are used.
                host.WaitForPage<NewAdPageViewModel>(vm => vm.IsInitializedAndLoaded);
            }

            return form;
        }

        private static void Choose(NewAdPageViewModel form, string parameterId, string valueId)
        {
            var parameter = (ParameterEditDataModel) form.Parameters.Single(p => p.Id == parameterId);
            // Values with no Data are skipped; the match is on Data.Id.
            parameter.SelectedValue = parameter.Values.Single(v => v.Data != null && v.Data.Id == valueId);
        }

        private static string WaitForMessage(string text)
        {
            // Polls every 50 ms up to 200 times, about 10 seconds; Single then throws if the text
            // never appeared or appeared in two messages.
            for (var i = 0; i < 200 && !MessageBox.Shown.Any(m => m.Contains(text)); i++)
                System.Threading.Thread.Sleep(50);
            return MessageBox.Shown.Single(m => m.Contains(text));
        }

        /// <summary>
        /// The markers the phone's decoder reads: start, comments filling it up to the size, the frame
        /// header with the picture's size, end; no pixel data.
        /// </summary>
        private static byte[] Jpeg(int width, int height, int size)
        {
            // The loop adds comment segments until 15 bytes are left for the fixed tail, so the
            // file comes out exactly size bytes long.
            var data = new List<byte> { 0xFF, 0xD8 };
            while (data.Count < size - 15)
            {
                // Each segment's two-byte length counts itself, so length - 2 zero bytes follow,
                // capped at 65535 per segment. For size 2000: length = 2000 - 17 - 2 = 1981, the
                // segment adds 1983 bytes to reach 1985 = size - 15, and the 15-byte tail makes
                // 2000.
                var length = Math.Min(size - 17 - data.Count, 65535);
                data.AddRange(new byte[] { 0xFF, 0xFE, (byte) (length >> 8), (byte) length });
                data.AddRange(new byte[length - 2]);
            }

            // Height and width are written high byte first.
            data.AddRange(new byte[] { 0xFF, 0xC0, 0, 11, 8, (byte) (height >> 8), (byte) height, (byte) (width >> 8), (byte) width, 1, 1, 0x11, 0, 0xFF, 0xD9 });
            return data.ToArray();
        }
    }
}
