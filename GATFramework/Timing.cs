using System;

namespace MiviNo.GreatAnimeTools.GATFramework
{
	/// <summary>
	/// Provides basic arithmetic operations on SMPTE timings
	/// </summary>
	public class Timing
	{
		protected int fps;
		protected int h;
		protected int m;
		protected int s;
		protected int f;
				

		/// <summary>
		/// Create a new timing. Framemode is set to 30 frames per second by default.
		/// </summary>
		public Timing()
		{
			fps=30;
		}

		/// <summary>
		/// Create a new timing and set the framemode.
		/// </summary>
		public Timing(int framemode)
		{
			if ((framemode!=30)&&(framemode!=24))
			{
				throw new ApplicationException("Framemode not 30 or 24");
			}
			else
			{
				this.fps=framemode;
			}
		}
	

		/// <summary>
		/// Gets or sets the hour value in the timing
		/// </summary>
		public int Hour
		{
			get { return h; }
			set { h=value; }
		}
		
		
		/// <summary>
		/// Gets or sets the minute value in the timing
		/// </summary>
		public int Minute
		{
			get { return m; }
			set { m=value; }
		}


		/// <summary>
		/// Gets or sets the second value in the timing
		/// </summary>
		public int Second
		{
			get { return s; }
			set { s=value; }
		}

		
		/// <summary>
		/// Gets or sets the frame value in the timing
		/// </summary>
		public int Frame
		{
			get { return f; }
			set { f=value; }
		}
		

		/// <summary>
		/// Add a timing to the present instance and create a new with the results
		/// </summary>
		/// <param name="t">Timing to add</param>
		/// <returns>Returns a new timing with the results</returns>
		public Timing Add(Timing t)
		{
			Timing r=new Timing(fps);

			r.f=f+t.f;
			r.m=m+t.m;
			r.s=s+t.s;
			r.h=h+t.h;
			r.Normalize();

			return r;
		}

		
		/// <summary>
		/// Subtract a timing from the present instance
		/// </summary>
		/// <param name="t">Timing do subtract</param>
		/// <returns>Returns a new timing with the results</returns>
		public Timing Sub(Timing t)
		{
			Timing r=new Timing(fps);

			r.f=f-t.f;
			r.m=m-t.m;
			r.s=s-t.s;
			r.h=h-t.h;
			r.Normalize();
			
			return r;
		}


        /// <summary>
        /// Resets the values in this Timing to 0
        /// </summary>
        public void Reset()
        {
            h = 0;
            m = 0;
            s = 0;
            f = 0;
        }
	
	
		/// <summary>
		/// Get an absolute frame position. For example a value 
		/// of 0,0,60,0 in 30 fps mode will be 1800.
		/// </summary>
		/// <returns>Returns an integer with the total no of frames</returns>
		public int GetFrames()
		{
			return h*60*60*fps + m*60*fps + s*fps + f;
		}
	
	
		/// <summary>
		/// Performs secondary operations to a timing to extend values over 23:59:59:00
		/// or under 00:00:00:00
		/// </summary>
		public void Normalize()
		{
			while (f<0)
			{
				s--;
				f+=fps;
			}
			while (s<0)
			{
				m--;
				s+=60;
			}
			while (m<0)
			{
				h--;
				m+=60;
			}
			while (f>=fps)
			{
				s++;
				f-=fps;
			}
			while (s>=60)
			{
				m++;
				s-=60;
			}
			while (m>=60)
			{
				h++;
				m-=60;
			}
		}
	}
}
