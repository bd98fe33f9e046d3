namespace ncid.Net.PhoneNumbers
{
   using System;
   using System.IO;
   using System.Drawing;
   using System.Drawing.Imaging;
   using Microsoft.Win32;

   /*    
    *    class PhoneBookEntry 
    */
   public class PhoneBookEntry : IComparable<PhoneBookEntry>
   {
      /*
       *    empty PhoneBookEntry 
       */
      public static PhoneBookEntry Empty = new PhoneBookEntry();

      /*
       *    PhoneBookEntry fields 
       */
      private string number;
      private string name;
      private byte[] picture;

      /*
       *    Default ctor 
       */
      public PhoneBookEntry()
      {
         name = string.Empty;
         number = string.Empty;
         // A null picture is what HasPicture reports as no picture; the Picture getter would throw
         // on it.
         picture = null;
      }

      /*
       *    Ctor with two params 
       */
      public PhoneBookEntry(string Name, string Number)
      {
         name = Name;
         number = Number;
         picture = null;
      }

      /*
       *    Ctor with three params - picture is Image 
       */
      public PhoneBookEntry(string Name, string Number, Image Picture)
      {
         name = Name;
         number = Number;
         using (MemoryStream ms = new MemoryStream())
         {
            // The image is stored as PNG bytes; a null Picture throws here.
            Picture.Save(ms, ImageFormat.Png);
            picture = ms.ToArray();
         }
      }
      
      /*
       *    Ctor with three params - picture is byte array 
       */
      public PhoneBookEntry(string Name, string Number, byte[] Picture)
      {
         name = Name;
         number = Number;
         // The array is stored as passed, not copied, so later changes by the caller show through.
         picture = Picture;
      }

      /*
       * Property Number 
       */
      public string Number
      {
         get
         {
            return number;
         }
         set
         {
            number = value;
         }
      }

      /*
       * Property Name 
       */
      public string Name
      {
         get
         {
            return name;
         }
         set
         {
            name = value;
         }
      }

      /*
       * Property Picture - get as Image 
       */
      public Image Picture
      {
         get
         {
            // Image.FromStream needs its stream kept open for the image's lifetime, so the stream
            // over the bytes is left to the image.
            return Image.FromStream(new MemoryStream(picture));
         }
         set
         {
            int iHeight, iWidth;

            /****************************/
            /* redraw image as bitmap   */
            /****************************/
            iHeight = value.Height;
            iWidth  = value.Width;
            // Redrawing onto a new Bitmap of the same size copies the pixels, so the caller's
            // image can be disposed next.
            Image bigImage = new Bitmap(iWidth, iHeight);
            Graphics G = Graphics.FromImage(bigImage);
            G.DrawImage(value, 0, 0, iWidth, iHeight);
            G.Dispose();
            // The setter disposes the image it is given, so callers must not use it afterwards.
            value.Dispose();

            /*******************************/
            /* store redrawn picture       */
            /*******************************/
            using (MemoryStream ms = new MemoryStream())
            {
               bigImage.Save(ms, ImageFormat.Png);
               picture = ms.ToArray();
            }
            bigImage.Dispose();
         }
      }

      /*
       * Property PictureBytes 
       */
      public byte[] PictureBytes
      {
         get
         {
            return (null == picture) ? null : picture;
         }
         set
         {
            picture = value;
         }
      }

      /*
       * Property IsValid 
       */
      public bool IsValid
      {
         get
         {
            // Throws if name or number was set to null through a constructor or setter.
            return name.Length > 0 && number.Length > 0;
         }
      }

      /*
       * Property HasPicture 
       */
      public bool HasPicture
      {
         get
         {
            return !(null == picture);
         }
      }

      /*
       * Method CompareTo 
       */
      public int CompareTo(PhoneBookEntry obj)
      {
         int i;

         /*
          *    sort by name then by number
          *    of course, if the number string was turned into an array
          *    of ints, then sorting would be accurate.
          */
         i = this.name.CompareTo(obj.name);
         if (i == 0)
            i = this.number.CompareTo(obj.number);
         return i;
      }

   }
}
