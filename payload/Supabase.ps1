# Supabase module of PridaVia; loaded by the main script PridaVia.ps1.
