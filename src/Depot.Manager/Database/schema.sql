CREATE TABLE IF NOT EXISTS depot
(
   id uuid PRIMARY KEY
);

CREATE TABLE IF NOT EXISTS depot_disk
(
   depot_id uuid NOT NULL REFERENCES depot (id) ON DELETE CASCADE,
   priority integer NOT NULL,
   volume text NOT NULL,
   root text NOT NULL
);
